// Stand-in for the host's part of Android: it starts the app as Android does and stands for the
// tablet. The mouse is the touch screen, Escape the Back key (one press is Back pressed in one
// Update) and F2 the Home key (the first press pauses the app, the next resumes it); dialogs are
// shown as SDL message boxes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

static unsafe class Program
{
	const string Sdl = "libSDL2-2.0.so.0";
	const int JoystickTypeGameController = 1;
	const int ControllerButtonBack = 4;
	const uint ReturnKeyDefault = 1;

	[DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
	[DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
	[DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
	[DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
	[DllImport(Sdl)] static extern int SDL_ShowMessageBox(ref MessageBoxData data, out int buttonId);
	[DllImport(Sdl)] static extern uint SDL_GetMouseState(out int x, out int y);

	[StructLayout(LayoutKind.Sequential)]
	struct MessageBoxButton { public uint Flags; public int ButtonId; public IntPtr Text; }

	[StructLayout(LayoutKind.Sequential)]
	struct MessageBoxData { public uint Flags; public IntPtr Window; public IntPtr Title; public IntPtr Message; public int NumButtons; public MessageBoxButton* Buttons; public IntPtr ColorScheme; }

	static Activity MainActivity;
	static IntPtr BackController;
	static bool BackPending;
	static bool BackDown;
	static bool Paused;
	static readonly List<AlertDialog> WaitingDialogs = new List<AlertDialog>();

	static void Main()
	{
		// OpenAL reads this when it starts; with no sound card it would refuse to start.
		if (Environment.GetEnvironmentVariable("ALSOFT_DRIVERS") == null && !Directory.Exists("/dev/snd"))
			setenv("ALSOFT_DRIVERS", "null", 1);

		// Android gives every app its own files folder, where the app's Personal folder points.
		Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
		Directory.SetCurrentDirectory("/");
		Type launcher = Assembly.Load("SolviZa.LemonCore").GetTypes()
			.First(t => t.GetCustomAttribute<ActivityAttribute>() != null && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
		MainActivity = (Activity)Activator.CreateInstance(launcher, true);

		AlertDialog.Presenter = Present;
		Activity.ContentChanged = ContentChanged;
		MainActivity.PerformCreate(null);
	}

	/// <summary>
	/// The game window is up and the game built: the keys are watched from here on.
	/// </summary>
	static void ContentChanged(Activity activity)
	{
		GameWindow window = ((AndroidGameWindow)activity.ContentView).Window;
		window.KeyDown += Window_KeyDown;
		TouchPanel.EnableMouseTouchPoint = true;

		Game game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		game.Components.Add(new CTabletInput(game, window));

		// The tablet's screen is a window of its size.
		GraphicsDeviceManager graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
		graphics.IsFullScreen = false;
		graphics.PreferredBackBufferWidth = 1024;
		graphics.PreferredBackBufferHeight = 768;

		BackController = SDL_JoystickOpen(SDL_JoystickAttachVirtual(JoystickTypeGameController, 6, 21, 0));
	}

	static void Window_KeyDown(object sender, InputKeyEventArgs e)
	{
		if (e.Key == Keys.Escape)
		{
			BackPending = true;
		}
		else if (e.Key == Keys.F2)
		{
			Paused = !Paused;
			if (Paused)
			{
				MainActivity.PerformPause();
			}
			else
			{
				MainActivity.PerformResume();
				foreach (AlertDialog dialog in WaitingDialogs.ToList())
					Show(dialog);
				WaitingDialogs.Clear();
			}
		}
	}

	/// <summary>
	/// Runs in each Update before the game reads its input. Back: a pending press goes down, and
	/// a press from the last Update comes up, so the game sees Back pressed in exactly one Update.
	/// Touch: the left mouse button is a finger on the screen.
	/// </summary>
	class CTabletInput : GameComponent
	{
		const int MouseTouchId = 1;
		readonly object TouchPanelState;
		readonly MethodInfo AddTouchEvent;
		MouseState LastMouse;

		public CTabletInput(Game game_, GameWindow window_) : base(game_)
		{
			TouchPanelState = typeof(GameWindow).GetField("TouchPanelState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window_);
			AddTouchEvent = TouchPanelState.GetType().GetMethod("AddEvent", BindingFlags.Instance | BindingFlags.NonPublic, null,
				new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);
		}

		public override void Update(GameTime gameTime)
		{
			if (BackDown)
			{
				SDL_JoystickSetVirtualButton(BackController, ControllerButtonBack, 0);
				BackDown = false;
			}
			else if (BackPending)
			{
				SDL_JoystickSetVirtualButton(BackController, ControllerButtonBack, 1);
				BackPending = false;
				BackDown = true;
			}

			// SDL's window state follows each motion event; Mouse.GetState's global pointer stays
			// stale on X while the button is held, so a drag would never move.
			int x, y;
			uint buttons = SDL_GetMouseState(out x, out y);
			MouseState mouse = new MouseState(x, y, 0, (buttons & 1) != 0 ? ButtonState.Pressed : ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
			bool down = mouse.LeftButton == ButtonState.Pressed;
			bool wasDown = LastMouse.LeftButton == ButtonState.Pressed;
			if (down && !wasDown)
				Touch(TouchLocationState.Pressed, mouse);
			else if (down && mouse.Position != LastMouse.Position)
				Touch(TouchLocationState.Moved, mouse);
			else if (!down && wasDown)
				Touch(TouchLocationState.Released, mouse);
			LastMouse = mouse;
		}

		void Touch(TouchLocationState state, MouseState mouse)
		{
			AddTouchEvent.Invoke(TouchPanelState, new object[] { MouseTouchId, state, mouse.Position.ToVector2(), true });
		}
	}

	/// <summary>
	/// A dialog shown while the app is paused waits until it is resumed.
	/// </summary>
	static void Present(AlertDialog dialog)
	{
		if (Paused)
			WaitingDialogs.Add(dialog);
		else
			Show(dialog);
	}

	static void Show(AlertDialog dialog)
	{
		List<(DialogButtonType, string)> buttons = new List<(DialogButtonType, string)>();
		if (dialog.NegativeText != null)
			buttons.Add((DialogButtonType.Negative, dialog.NegativeText));
		if (dialog.PositiveText != null)
			buttons.Add((DialogButtonType.Positive, dialog.PositiveText));

		MessageBoxButton* sdlButtons = stackalloc MessageBoxButton[buttons.Count];
		while (dialog.IsShowing)
		{
			List<IntPtr> texts = new List<IntPtr>();
			for (int i = 0; i < buttons.Count; i++)
			{
				texts.Add(Marshal.StringToCoTaskMemUTF8(buttons[i].Item2));
				sdlButtons[i].ButtonId = i;
				sdlButtons[i].Flags = buttons[i].Item1 == DialogButtonType.Positive ? ReturnKeyDefault : 0;
				sdlButtons[i].Text = texts[i];
			}
			MessageBoxData data = new MessageBoxData();
			data.Title = Marshal.StringToCoTaskMemUTF8(dialog.Title);
			data.Message = Marshal.StringToCoTaskMemUTF8(dialog.Message);
			data.NumButtons = buttons.Count;
			data.Buttons = sdlButtons;
			texts.Add(data.Title);
			texts.Add(data.Message);

			int buttonId;
			int failed = SDL_ShowMessageBox(ref data, out buttonId);
			texts.ForEach(Marshal.FreeCoTaskMem);
			if (failed != 0)
				return;
			// Closing the box without a button (-1, Android's Positive too: so the ids are the
			// buttons' indices) is Back: only a cancelable dialog goes away.
			if (buttonId == -1)
				dialog.Cancel();
			else
				dialog.Click(buttons[buttonId].Item1);
		}
	}
}
