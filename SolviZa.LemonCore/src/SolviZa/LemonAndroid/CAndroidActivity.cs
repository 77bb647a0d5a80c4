/*
 * Android launch activity that creates the platform object and the game in OnCreate. It gives the
 * game's window to the platform and makes that window the view, then starts the game loop. Resume
 * and pause notifications are forwarded to the platform's resume manager.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Media;
using Android.Runtime;
using Android.Views;
using SolviZa.LemonCore;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonAndroid
{
    /// <summary>
	/// The main class.
	/// </summary>
    [Activity(MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash", AlwaysRetainTaskState = true,
        LaunchMode = Android.Content.PM.LaunchMode.SingleInstance,
        ScreenOrientation = ScreenOrientation.Landscape,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
    class CAndroidActivity : AndroidGameActivity
    {
        CLemonAndroidPlatform Platform;

	    protected override void OnCreate(Android.OS.Bundle bundle)
	    {
		    base.OnCreate(bundle);
            Game.Activity = this;

            Platform = new CLemonAndroidPlatform();
            CMainGame g = new CMainGame(Platform);
            // The platform receives the game window before it becomes the activity's content view.
            Platform.SetGameWindow(g.Window);
            SetContentView(g.Window);
            g.Run();
	    }

        protected override void OnResume()
        {
            base.OnResume();

            // Platform stays null until OnCreate has run, and this check prevents calling into it
            // before then.
            if (Platform != null)
                Platform.GetResumeManager().InvokeResume();
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (Platform != null)
                Platform.GetResumeManager().InvokeSuspend();
        }
    }
}
