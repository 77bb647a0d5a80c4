// Stand-in for the MonoGame-Android members the game calls: AndroidGameActivity,
// AndroidGameWindow and the static Game.Activity. On DesktopGL the game window is a plain
// GameWindow; the conversions let the Android code hand it on unchanged.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
	}

	public class AndroidGameWindow : Android.Views.View
	{
		public readonly GameWindow Window;

		public bool KeepScreenOn { get; set; }

		public AndroidGameWindow(GameWindow window_)
		{
			Window = window_;
		}

		public static implicit operator AndroidGameWindow(GameWindow window)
		{
			return new AndroidGameWindow(window);
		}
	}
}

/// <summary>
/// Game.Activity: the activity the game runs in. Declared in the global namespace so that every
/// file sees it, whatever its usings.
/// </summary>
public static class AndroidGameActivityExtension
{
	static AndroidGameActivity CurrentActivity;

	extension(Game)
	{
		public static AndroidGameActivity Activity
		{
			get { return CurrentActivity; }
			set { CurrentActivity = value; }
		}
	}
}
