/*
 * Loads a fixed list of asset ids either all at once or one per call, caching each result in a
 * dictionary keyed by id. The abstract base walks a single enumerator over the ids, skipping null
 * ids and ids already loaded, and passes the actual loading to Load in each subclass. One subclass
 * resolves a file path string through the platform, one loads through an XNA ContentManager, and
 * one also disposes what it loaded. Lookups through the indexer work only after that id's asset
 * has been loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace SolviZa.ScenarioFrameworkCore
{
    public abstract class CContentLoaderBase<TIdType, TValueType> : IDisposable
    {
        protected Dictionary<TIdType, TValueType> LoadedContent;
        protected readonly string ContentPath;
        protected readonly string FileSuffix;

        private IEnumerable<TIdType> IdValues;
        private IEnumerator<TIdType> IdEnumerator;

        /// <summary>
        /// Throws for a null id and for any id not yet loaded, rather than loading on demand.
        /// </summary>
        public TValueType this[TIdType index]
        {
            get 
            {
                if (IsIdSpecialUnknown(index))
                {
                    throw new Exception("Cannot access \"Unknown\" asset.");
                }

                if (!LoadedContent.ContainsKey(index))
                {
                    throw new Exception("Asset not yet loaded!\n" + index);
                }
                return LoadedContent[index];
            }
        }

        public CContentLoaderBase(string contentPath_, string fileSuffix_, IEnumerable<TIdType> idValues_)
        {
            ContentPath = contentPath_;
            FileSuffix = fileSuffix_;
            IdValues = idValues_;
            IdEnumerator = IdValues.GetEnumerator();

            // Counts the ids once up front to size the cache; the same sequence is enumerated
            // again for loading.
            LoadedContent = new Dictionary<TIdType, TValueType>(IdValues.Count());
        }

        public virtual void Dispose()
        {
            SafeDispose.Dispose(ref IdEnumerator);
        }

        /// <summary>
        /// Returns true when this call loaded one asset. Once the ids run out it returns false, and
        /// the enumerator is disposed and set to null, so later calls also return false. Null and
        /// duplicate ids are stepped over inside the same call.
        /// </summary>
        public bool LoadNext()
        {
            bool loadedAsset = false;
            bool moreAssets = true;
            do
            {
                if (IdEnumerator == null || !IdEnumerator.MoveNext())
                {
                    SafeDispose.Dispose(ref IdEnumerator);
                    moreAssets = false;
                    // In a do-while, continue jumps to the condition, which now ends the loop.
                    continue;
                }

                loadedAsset = SafeLoad(IdEnumerator.Current);

            } while (moreAssets && !loadedAsset);

            return moreAssets;
        }

        public void LoadAll()
        {
            bool moreAssets = true;
            do
            {
                moreAssets = LoadNext();
            } while (moreAssets);
        }



        /// <summary>
        /// Returns false without loading for a null id or an id already cached, so a duplicate in
        /// the list loads once.
        /// </summary>
        private bool SafeLoad(TIdType id)
        {
            if (IsIdSpecialUnknown(id))
            {
                return false;
            }

            if (LoadedContent.ContainsKey(id))
            {
                return false;
            }
            TValueType newAsset = Load(id);
            LoadedContent.Add(id, newAsset);

            return true;
        }

        protected abstract TValueType Load(TIdType id);



        /// <summary>
        /// Underscores in the id's text become backslashes: ContentPath "Music\", id text
        /// "Menu_Theme" and suffix ".mp3" give "Music\Menu\Theme.mp3".
        /// </summary>
        protected string ConvertToPath(TIdType id)
        {
            return ContentPath + id.ToString().Replace('_', '\\') + FileSuffix;
        }


        /// <summary>
        /// Null marks the unknown id; for a value-type id this is never true.
        /// </summary>
        private bool IsIdSpecialUnknown(TIdType id)
        {
            return id == null;
        }
    }


    public class CStreamContentLoader<TIdType> : CContentLoaderBase<TIdType, string>
    {
        private IPlatform Platform;

        public CStreamContentLoader(string contentPath_, string fileSuffix_, IEnumerable<TIdType> idValues_, IPlatform platform_)
            : base(contentPath_, fileSuffix_, idValues_)
        {
            Platform = platform_;
        }

        /// <summary>
        /// Nothing is read here. The cached value is the path the platform reports, and an empty
        /// result means the file is missing.
        /// </summary>
        protected override string Load(TIdType id)
        {
            string projectRelativePath = ConvertToPath(id);
            string virtualPath = Platform.GetPlatformFileLocation(projectRelativePath);

            if (virtualPath == "")
            {
                throw new Exception("File not found!\n" + projectRelativePath);
            }

            return virtualPath;
        }
    }





    public class CXnaContentLoader<TIdType, TValueType> : CContentLoaderBase<TIdType, TValueType>
    {
        private readonly ContentManager ContentManager;

        /// <summary>
        /// The suffix is empty because ContentManager takes asset names without file extensions.
        /// </summary>
        public CXnaContentLoader(ContentManager contentManager_, string contentPath_, IEnumerable<TIdType> idValues_)
            : base(contentPath_, "", idValues_)
        {
            ContentManager = contentManager_;
        }

        protected override TValueType Load(TIdType id)
        {
            string projectRelativePath = ConvertToPath(id);
            return ContentManager.Load<TValueType>(projectRelativePath);
        }
    }



    /// <summary>
    /// Used for disposable XNA content such as textures and sound effects.
    /// </summary>
    public class CDisposableXnaContentLoader<TIdType, TValueType> : CXnaContentLoader<TIdType, TValueType>
        where TValueType : IDisposable
    {
        public CDisposableXnaContentLoader(ContentManager contentManager_, string contentPath_, IEnumerable<TIdType> idValues_) 
            : base(contentManager_, contentPath_, idValues_)
        {
        }

        /// <summary>
        /// Disposes the enumerator first, then every loaded asset, and empties the cache.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SafeDispose.DisposeDictionary(LoadedContent);
        }
    }
}
