/*
 * Supplies the Android side of the platform interface: keeping the screen on, opening links,
 * dialogs, sound objects built from loaded assets, a single resume manager, asset file lookup and
 * the app's version name. Several members go through the current game activity. KeepScreenOn works
 * only after SetGameWindow has supplied the window.
 */
using System;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Net;

namespace SolviZa.ScenarioFrameworkAndroid
{
    public class CAndroidPlatform : SolviZa.ScenarioFrameworkCore.IPlatform
    {

        public bool KeepScreenOn
        {
            get
            {
                return Window.KeepScreenOn;
            }
            set
            {
                Window.KeepScreenOn = value;
            }
        }


        private AndroidGameWindow Window;

        /// <summary>
        /// One instance is returned to every caller of GetResumeManager, so all subscribers share
        /// the same suspend and resume events.
        /// </summary>
        SolviZa.ScenarioFrameworkCore.CResumeManager ResumeManager = new SolviZa.ScenarioFrameworkCore.CResumeManager();


        public void OpenWebBrowser(string url)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            // ActionView lets Android pick an app able to open the link.
            Intent intent = new Intent(Intent.ActionView, uri);
            Microsoft.Xna.Framework.Game.Activity.StartActivity(intent);
        }

        public SolviZa.ScenarioFrameworkCore.CDialogBase ShowSimpleDialog(string title, string message, SolviZa.ScenarioFrameworkCore.TDialogStyle style)
        {
            return new CSimpleDialog(title, message, style);
        }

        public SolviZa.ScenarioFrameworkCore.ISound CreateWavSound(SolviZa.ScenarioFrameworkCore.CAssetManager assetManager, SolviZa.ScenarioFrameworkCore.CWavInfo wavInfo)
        {
            // The indexer throws if this sound has not been loaded yet.
            Microsoft.Xna.Framework.Audio.SoundEffect sfx = assetManager.Wavs[wavInfo];
            return new CAndroidWavSound(wavInfo, sfx);
        }

        public SolviZa.ScenarioFrameworkCore.IMusic CreateMp3Sound(SolviZa.ScenarioFrameworkCore.CAssetManager assetManager, SolviZa.ScenarioFrameworkCore.CAssetInfo mp3Info)
        {
            // The cached value is a path resolved when the mp3s were loaded, not the sound data.
            string filePath = assetManager.Mp3s[mp3Info];
            return new CAndroidMp3Sound(filePath);
        }

        public SolviZa.ScenarioFrameworkCore.CResumeManager GetResumeManager()
        {
            return ResumeManager;
        }

        /// <summary>
        /// Android requires that you drop the first character (a '/') in virtual file locations.
        /// </summary>
        public string GetPlatformFileLocation(string path)
        {
            path = path.Replace('\\', '/');
            FileInfo info = new FileInfo(path);
            // A DirectoryName of "/Content/Music" becomes "Content/Music", the form the asset list
            // is queried with.
            string fullFilePath = info.DirectoryName.Remove(0, 1);

            string[] files = Microsoft.Xna.Framework.Game.Activity.Assets.List(fullFilePath);

            if (!files.Contains(info.Name))
            {
                // An empty string signals a missing file, which the mp3 loader turns into an
                // exception.
                return "";
            }

            return fullFilePath + '/' + info.Name;
        }

        public string GetVersionString()
        {
            Context conext = Microsoft.Xna.Framework.Game.Activity.ApplicationContext;

            // Flags 0 asks for no extra package details; only the version name is used.
            PackageInfo info = conext.PackageManager.GetPackageInfo(conext.PackageName, 0);
            return info.VersionName;
        }









        public void SetGameWindow(AndroidGameWindow window_)
        {
            Window = window_;
        }
    }
}
