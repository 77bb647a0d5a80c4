/*
 * Groups four asset loaders, for textures, wave sounds, mp3 paths and fonts, behind one object
 * that loads them all at once or one asset per call. Textures, waves and fonts share one
 * ContentManager rooted at the content root. Mp3 files are found through the platform by full
 * path, so their loader gets the root prefixed. LoadNext drains the loaders in a fixed order,
 * textures first and fonts last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CAssetManager : IDisposable
    {
        private CContentLoaderBase<CAssetInfo, Texture2D> _Textures;
        private CContentLoaderBase<CAssetInfo, SoundEffect> _Wavs;
        private CContentLoaderBase<CAssetInfo, string> _Mp3s;
        private CContentLoaderBase<CAssetInfo, SpriteFont> _Fonts;

        private ContentManager ContentManager;


        /// <summary>
        /// Total of all ids passed in, counting null or duplicate ids that loading skips.
        /// </summary>
        public readonly int AssetCount;

        public CContentLoaderBase<CAssetInfo, Texture2D> Textures
        {
            get 
            {
                return _Textures;
            }
        }

        public CContentLoaderBase<CAssetInfo, SoundEffect> Wavs
        {
            get
            {
                return _Wavs;
            }
        }

        public CContentLoaderBase<CAssetInfo, string> Mp3s
        {
            get
            {
                return _Mp3s;
            }
        }

        public CContentLoaderBase<CAssetInfo, SpriteFont> Fonts
        {
            get
            {
                return _Fonts;
            }
        }







        public CAssetManager(IAppSystems appSystems, string contentRootPath,
                             string texturePath, IEnumerable<CAssetInfo> textureInfos,
                             string wavPath, IEnumerable<CAssetInfo> wavInfos,
                             string mp3Path, IEnumerable<CAssetInfo> mp3Infos,
                             string fontPath, IEnumerable<CAssetInfo> fontInfos)
        {
            // Root "Content" with mp3 path "Music\" gives "Content\Music\", while an empty root
            // leaves just "Music\".
            string contentRootPathSlashed = contentRootPath == "" ? "" : contentRootPath + '\\';

            ContentManager = new ContentManager(appSystems.ContentServiceProvider, contentRootPath);
            _Textures = new CDisposableXnaContentLoader<CAssetInfo, Texture2D>(ContentManager, texturePath, textureInfos);
            _Wavs = new CDisposableXnaContentLoader<CAssetInfo, SoundEffect>(ContentManager, wavPath, wavInfos);
            _Mp3s = new CStreamContentLoader<CAssetInfo>(contentRootPathSlashed + mp3Path, ".mp3", mp3Infos, appSystems.Platform);
            _Fonts = new CXnaContentLoader<CAssetInfo, SpriteFont>(ContentManager, fontPath, fontInfos);

            AssetCount = textureInfos.Count() + wavInfos.Count() + mp3Infos.Count() + fontInfos.Count();
        }

        public void Dispose()
        {
            // The shared ContentManager is disposed before the loaders. The loaders then dispose
            // their own enumerators and, for textures and waves, each loaded asset.
            SafeDispose.Dispose(ref ContentManager);

            SafeDispose.Dispose(ref _Textures);
            SafeDispose.Dispose(ref _Wavs);
            SafeDispose.Dispose(ref _Mp3s);
            SafeDispose.Dispose(ref _Fonts);
        }

        public void LoadAll()
        {
            Textures.LoadAll();
            Wavs.LoadAll();
            Mp3s.LoadAll();
            Fonts.LoadAll();
        }


        /// <summary>
        /// Loads at most one asset per call. An exhausted loader returns false, so the next one is
        /// tried in the same call. Returns false only when all four are exhausted.
        /// </summary>
        public bool LoadNext()
        {
            if (Textures.LoadNext())
            {
                return true;
            }
            if (Wavs.LoadNext())
            {
                return true;
            }
            if (Mp3s.LoadNext())
            {
                return true;
            }
            if (Fonts.LoadNext())
            {
                return true;
            }

            

            return false;
        }
    }
}
