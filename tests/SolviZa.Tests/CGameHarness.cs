using System;
using System.IO;
using System.Reflection;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SolviZa.LemonAndroid;
using SolviZa.LemonCore;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.Tests
{
	/// <summary>
	/// The game as CAndroidActivity.OnCreate builds it (the real CLemonAndroidPlatform and
	/// CMainGame), driven frame by frame instead of by Run, with HOME in a temporary folder. Saved
	/// files go to the Personal folder, HOME/Documents, which the host makes as Android would.
	/// </summary>
	internal sealed class CGameHarness : IDisposable
	{
		public readonly string Home;
		public CLemonAndroidPlatform Platform;
		public CMainGame Game;

		public CGameHarness(string home_ = null)
		{
			Home = home_ ?? Directory.CreateTempSubdirectory().FullName;
			Environment.SetEnvironmentVariable("HOME", Home);
			Directory.CreateDirectory(Path.Combine(Home, "Documents"));
			Directory.SetCurrentDirectory("/");
			Microsoft.Xna.Framework.Game.Activity = new AndroidGameActivity();
		}

		/// <summary>
		/// Starts the game and runs it until the loading scenario hands over to the front end; a
		/// player who agreed to the EULA before sees the main screen there.
		/// </summary>
		public CGameHarness Start(bool agreedToEula = true)
		{
			if (agreedToEula)
			{
				CPlayerSettings settings = new CPlayerSettings();
				settings.AgreedToEula = true;
				settings.Save();
			}
			// MonoGame's Game.Dispose shuts OpenAL down but leaves the sound system marked as
			// started, so a later game in this process would play no sound.
			FieldInfo soundState = typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
			soundState.SetValue(null, Enum.ToObject(soundState.FieldType, 0));
			Platform = new CLemonAndroidPlatform();
			Game = new CMainGame(Platform);
			Platform.SetGameWindow(Game.Window);
			RunUntil(() => ActiveScenario is LemonCore.FrontEndScenario.CFrontEndScenario);
			return this;
		}

		public CLemonScenarioBase ActiveScenario { get { return Get<CLemonScenarioBase>(Game, "ActiveScenario"); } }

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Game.RunOneFrame();
				Exception error = Get<Exception>(Game, "UnhandledException");
				if (error != null)
					throw new Exception("The game stopped on an error", error);
			}
		}

		public void RunUntil(Func<bool> done, int maxFrames = 3000)
		{
			for (int i = 0; !done(); i++)
			{
				if (i == maxFrames)
					throw new TimeoutException("Not reached in " + maxFrames + " frames");
				Frames(1);
			}
		}

		/// <summary>
		/// One of the front end's screens, while the front end is the active scenario.
		/// </summary>
		public LemonCore.FrontEndScenario.CScreenBase Screen(LemonCore.FrontEndScenario.TScreenType screen)
		{
			return Get<System.Collections.Generic.Dictionary<LemonCore.FrontEndScenario.TScreenType, LemonCore.FrontEndScenario.CScreenBase>>(ActiveScenario, "Screens")[screen];
		}

		/// <summary>
		/// A Back press, as CXnaGame hands it to the game in its update.
		/// </summary>
		public void Back()
		{
			typeof(CMainGame).GetMethod("HandleBackButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game, null);
		}

		/// <summary>
		/// Requests a scenario from the active one as CMainGame takes scenario requests.
		/// </summary>
		public CLemonScenarioBase Request(TScenarioType scenarioType)
		{
			typeof(CMainGame).GetMethod("Scenario_RequestNewScenario", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Game, new object[] { ActiveScenario, false, scenarioType });
			return ActiveScenario;
		}

		/// <summary>
		/// A tap at a point in the 1024x768 game space, as the touch panel reports it to a screen.
		/// </summary>
		public static void Tap(CTouchManager touchManager, Vector2 position)
		{
			touchManager.Pressed(touchManager, 1, position);
			touchManager.Released(touchManager, 1, position);
		}

		/// <summary>
		/// Reads a field of the game's own classes, private ones included.
		/// </summary>
		public static T Get<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
					return (T)field.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		public void Dispose()
		{
			if (Game != null)
				Game.Dispose();
			Directory.Delete(Home, true);
		}
	}
}
