// Stand-in for Android.App (Mono.Android): the activity the host starts and the alert dialog.
// There is no Android here; these classes only do what the game's code calls.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	/// <summary>
	/// Marks the class Android starts; the host looks for MainLauncher = true.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher;
		public string Icon;
		public string Theme;
		public bool AlwaysRetainTaskState;
		public Android.Content.PM.LaunchMode LaunchMode;
		public Android.Content.PM.ScreenOrientation ScreenOrientation;
		public Android.Content.PM.ConfigChanges ConfigurationChanges;
	}

	public class Activity : Context
	{
		/// <summary>
		/// The host's hook: called once an activity has set its content view.
		/// </summary>
		public static Action<Activity> ContentChanged;

		public View ContentView { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }

		// Android's own entry points into the lifecycle; the host calls these.
		public void PerformCreate(Bundle savedInstanceState) { OnCreate(savedInstanceState); }
		public void PerformResume() { OnResume(); }
		public void PerformPause() { OnPause(); }

		public void SetContentView(View view)
		{
			ContentView = view;
			if (ContentChanged != null)
				ContentChanged(this);
		}

		/// <summary>
		/// There is no browser or network here: the intent's action and URI are printed.
		/// </summary>
		public void StartActivity(Intent intent)
		{
			Console.WriteLine(intent.Action + " " + intent.Data);
		}
	}

	/// <summary>
	/// A dialog as shown: Show() records it as the latest and hands it to Presenter when the host
	/// set one. Click answers it as a tap on its button would.
	/// </summary>
	public class AlertDialog : IDisposable
	{
		public static AlertDialog Latest { get; private set; }
		public static Action<AlertDialog> Presenter;

		public readonly string Title;
		public readonly string Message;
		public readonly bool Cancelable;
		public readonly string PositiveText;
		public readonly string NegativeText;
		public bool IsShowing { get; private set; }

		readonly EventHandler<DialogClickEventArgs> PositiveHandler;
		readonly EventHandler<DialogClickEventArgs> NegativeHandler;

		AlertDialog(Builder builder)
		{
			Title = builder.Title;
			Message = builder.Message;
			Cancelable = builder.Cancelable;
			PositiveText = builder.PositiveText;
			NegativeText = builder.NegativeText;
			PositiveHandler = builder.PositiveHandler;
			NegativeHandler = builder.NegativeHandler;
		}

		/// <summary>
		/// A tap on a button runs its listener and dismisses the dialog; a button the dialog
		/// does not have, or a dismissed dialog, does nothing.
		/// </summary>
		public void Click(DialogButtonType which)
		{
			EventHandler<DialogClickEventArgs> handler = which == DialogButtonType.Positive ? PositiveHandler : NegativeHandler;
			if (!IsShowing || handler == null)
				return;
			IsShowing = false;
			handler(this, new DialogClickEventArgs((int)which));
		}

		/// <summary>
		/// Back or a tap outside: dismisses only a cancelable dialog, without a button listener.
		/// </summary>
		public void Cancel()
		{
			if (Cancelable)
				IsShowing = false;
		}

		public void Dispose() { }

		public class Builder : IDisposable
		{
			internal string Title;
			internal string Message;
			internal bool Cancelable = true;
			internal string PositiveText;
			internal string NegativeText;
			internal EventHandler<DialogClickEventArgs> PositiveHandler;
			internal EventHandler<DialogClickEventArgs> NegativeHandler;

			public Builder(Context context) { }

			public Builder SetTitle(string title) { Title = title; return this; }
			public Builder SetMessage(string message) { Message = message; return this; }
			public Builder SetCancelable(bool cancelable) { Cancelable = cancelable; return this; }

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				PositiveText = text;
				PositiveHandler = handler;
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				NegativeText = text;
				NegativeHandler = handler;
				return this;
			}

			public AlertDialog Show()
			{
				AlertDialog dialog = new AlertDialog(this);
				dialog.IsShowing = true;
				Latest = dialog;
				if (Presenter != null)
					Presenter(dialog);
				return dialog;
			}

			public void Dispose() { }
		}
	}
}
