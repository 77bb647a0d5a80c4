/*
 * Checks how the game reacts to suspend and resume, and to an asset that cannot be loaded. Suspend
 * and resume are fired through the platform's resume manager. Results are read from the settings
 * file, the connection manager and private fields of CMainGame. The error test moves a content
 * file aside before the game is built and moves it back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using SolviZa.LemonCore;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Xunit;

namespace SolviZa.Tests
{
	/// <summary>
	/// Pause and resume as CAndroidActivity.OnPause/OnResume pass them on, and CXnaGame's error
	/// dialog.
	/// </summary>
	public class PauseAndErrorTests
	{
		/// <summary>
		/// On the front end, suspend saves and disconnects but shows no dialog. During the football
		/// game or the baseline, it also drops the scenario and shows a one-button Welcome Back
		/// dialog, and OK leaves the front end with nothing saved.
		/// </summary>
		[Theory]
		[InlineData(TScenarioType.FrontEnd, null)]
		[InlineData(TScenarioType.Sports_AttentionFootball, "Your game was interruped.")]
		[InlineData(TScenarioType.Assessment, "Your baseline was interruped.")]
		public void SuspendSavesDisconnectsAndEndsAGameWithTheWelcomeBackDialog(TScenarioType scenarioType, string message)
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				if (scenarioType == TScenarioType.Sports_AttentionFootball)
					CGameHarness.Tap(CGameHarness.Get<CTouchManager>(harness.Screen(TScreenType.Main), "TouchManager"), MainConstants.PlayCenter);
				else if (scenarioType == TScenarioType.Assessment)
					harness.Request(TScenarioType.Assessment);
				harness.Frames(2);
				Assert.Equal(scenarioType, harness.ActiveScenario.ScenarioType);
				string settingsFile = Path.Combine(harness.Home, "Documents", "Settings.bin");
				// The file is deleted first, so its presence afterwards shows that suspend saved
				// it.
				File.Delete(settingsFile);
				// Kept to show that no newer dialog appears in the front-end case.
				AlertDialog before = AlertDialog.Latest;
				CEegConnectionManager connection = CGameHarness.Get<CEegConnectionManager>(harness.Game, "ConnectionManager");

				harness.Platform.GetResumeManager().InvokeSuspend();
				Assert.True(File.Exists(settingsFile));
				Assert.Equal(TEegConnectionState.Disconnected, connection.State);
				Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				harness.Platform.GetResumeManager().InvokeResume();
				// No headset file is set, so the connection on resume fails its search.
				Assert.Equal(TEegConnectionState.Failed_Searching, connection.State);
				harness.Frames(3);

				if (message == null)
				{
					Assert.Same(before, AlertDialog.Latest);
					Assert.Null(CGameHarness.Get<CDialogBase>(harness.Game, "ResumeDialog"));
					return;
				}
				AlertDialog dialog = AlertDialog.Latest;
				Assert.Equal("Welcome Back!", dialog.Title);
				Assert.StartsWith(message, dialog.Message);
				Assert.Null(dialog.NegativeText);
				Assert.True(dialog.IsShowing);
				Assert.NotNull(CGameHarness.Get<CDialogBase>(harness.Game, "ResumeDialog"));
				// The interrupted scenario is gone from the game's scenario table.
				Assert.DoesNotContain(scenarioType, CGameHarness.Get<Dictionary<TScenarioType, CLemonScenarioBase>>(harness.Game, "Scenarios").Keys);

				dialog.Click(DialogButtonType.Positive);
				harness.Frames(1);
				Assert.Null(CGameHarness.Get<CDialogBase>(harness.Game, "ResumeDialog"));
				Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				CPlayerSettings saved = new CPlayerSettings();
				Assert.Empty(saved.AttentionData);
				Assert.False(saved.AssessmentData.CheckAnyAssessments(TEegProtocolId.CalmAwareness));
			}
		}

		/// <summary>
		/// A splash asset and a front-end asset give different titles. The dialog carries the
		/// exception's message, which names the asset, and after OK the next frame rethrows that
		/// exception.
		/// </summary>
		[Theory]
		[InlineData("Graphics/SplashLite.xnb", "Content Error!")]
		[InlineData("Graphics/FrontEnd/Agree.xnb", "Update Error!")]
		public void AMissingAssetShowsTheErrorDialogAndOkEndsTheGameWithIt(string asset, string title)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Content", asset);
			File.Move(path, path + ".aside");
			try
			{
				using (CGameHarness harness = new CGameHarness())
				{
					harness.Platform = new LemonAndroid.CLemonAndroidPlatform();
					harness.Game = new CMainGame(harness.Platform);
					harness.Platform.SetGameWindow(harness.Game.Window);
					Exception error = null;
					// Runs up to 3000 frames, stopping once the game has recorded an unhandled
					// exception.
					for (int i = 0; i < 3000 && error == null; i++)
					{
						harness.Game.RunOneFrame();
						error = CGameHarness.Get<Exception>(harness.Game, "UnhandledException");
					}

					AlertDialog dialog = AlertDialog.Latest;
					Assert.Equal(title, dialog.Title);
					Assert.Equal(error.Message, dialog.Message);
					Assert.Contains(Path.GetFileNameWithoutExtension(asset), dialog.Message);
					// One more frame must leave the dialog open.
					harness.Game.RunOneFrame();
					Assert.True(dialog.IsShowing);

					dialog.Click(DialogButtonType.Positive);
					// ThrowsAny returns the thrown exception, which must be the same object that
					// was recorded.
					Assert.Same(error, Assert.ThrowsAny<Exception>(() => harness.Game.RunOneFrame()));
				}
			}
			finally
			{
				File.Move(path + ".aside", path);
			}
		}
	}
}
