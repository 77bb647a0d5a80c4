/*
 * Drives the game's EEG features end to end, with the SOLVIZA_EEG_FILE environment variable naming
 * a sample file so that connecting reads that file. Tests wait in two ways. RunFor renders harness
 * frames in real time until a time has passed and a condition holds. Step pushes game time
 * straight into a scenario when the code under test waits on game time. The variable is
 * process-wide, so the class sits in a named xUnit collection, whose tests run one after another.
 * Dispose clears the variable and deletes the temp sine files made by SineFile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using SolviZa.EegCore;
using SolviZa.LemonAndroid;
using SolviZa.LemonCore;
using SolviZa.LemonCore.AssessmentScenario;
using SolviZa.LemonCore.Eeg;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.LemonCore.Sports;
using SolviZa.LemonCore.Sports.Neuro;
using SolviZa.LemonCore.Sports.Neuro.FootballScenario;
using SolviZa.ScenarioFrameworkCore;
using Xunit;

namespace SolviZa.Tests
{
	/// <summary>
	/// The headset jobs, with the stand-in headset streaming the sample files in EegData. The
	/// baseline and the EEG game lie behind the free edition's upgrade gate, so they are requested
	/// from the running game as CMainGame's own handler takes requests.
	/// </summary>
	[Collection("SOLVIZA_EEG_FILE")]
	public class HeadsetTests : IDisposable
	{
		/// <summary>
		/// Temp files made by SineFile. xUnit builds a new instance for each test, so Dispose
		/// deletes only this test's files.
		/// </summary>
		readonly List<string> TempFiles = new List<string>();

		public void Dispose()
		{
			// Clearing the variable keeps the next test in the collection from inheriting this
			// test's headset file.
			Environment.SetEnvironmentVariable("SOLVIZA_EEG_FILE", null);
			foreach (string file in TempFiles)
				File.Delete(file);
		}

		/// <summary>
		/// A null name clears the variable; otherwise the name is resolved under EegData beside the
		/// test binaries. Path.Combine returns a rooted second part as it is, so the absolute temp
		/// paths from SineFile pass through unchanged.
		/// </summary>
		static void UseHeadsetFile(string name)
		{
			Environment.SetEnvironmentVariable("SOLVIZA_EEG_FILE", name == null ? null : Path.Combine(AppContext.BaseDirectory, "EegData", name));
		}

		/// <summary>
		/// Puts another sample file on the stand-in headset and has the game's connection manager
		/// connect to it again.
		/// </summary>
		static void Reconnect(CGameHarness harness, string name)
		{
			// The variable must be set before Reconnect so that the new connection reads the new
			// file.
			UseHeadsetFile(name);
			CGameHarness.Get<CEegConnectionManager>(harness.Game, "ConnectionManager").Reconnect();
		}

		/// <summary>
		/// With no file set, the search fails. With a file set, the manager goes through
		/// Connecting, Handshaking and Connected. Suspend drops it to Disconnected and closes the
		/// reader, and resume connects it again.
		/// </summary>
		[Fact]
		public void ConnectionManagerConnectsRemembersAndReconnectsAfterResume()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CLemonAndroidPlatform platform = new CLemonAndroidPlatform();
				using (CEegConnectionManager manager = new CEegConnectionManager(platform))
				{
					manager.ConnectAny();
					Assert.Equal(TEegConnectionState.Failed_Searching, manager.State);

					UseHeadsetFile("clean.txt");
					manager.ConnectAny();
					// The list begins with the state seen right after ConnectAny, so Connecting
					// must already be set when ConnectAny returns.
					Assert.Equal(new[] { TEegConnectionState.Connecting, TEegConnectionState.Handshaking, TEegConnectionState.Connected }, StatesUntilConnected(manager));

					platform.GetResumeManager().InvokeSuspend();
					Assert.Equal(TEegConnectionState.Disconnected, manager.State);
					Assert.False(manager.EegReader.IsConnected);
					platform.GetResumeManager().InvokeResume();
					// Only reaching Connected is checked after resume, not the exact path of
					// states.
					Assert.Contains(TEegConnectionState.Connected, StatesUntilConnected(manager));
					Assert.Equal("MindWave Mobile", manager.EegReader.Adapter.Name);
				}
			}
		}

		/// <summary>
		/// The started game has already tried to connect with no file, so both controls begin in
		/// the failed state. A tap on the button connects to the off-head sample, whose quality
		/// first reads Good and then Poor.
		/// </summary>
		[Fact]
		public void GameConnectsAtLoadAndTheControlsFollowTheState()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				CEegConnectionManager manager = CGameHarness.Get<CEegConnectionManager>(harness.Game, "ConnectionManager");
				CScenarioBase frontEnd = harness.ActiveScenario;
				CTouchManager touch = new CTouchManager(frontEnd.DrawManager);
				Vector2 center = new Vector2(900, 100);
				using (CConnectionButton button = new CConnectionButton(frontEnd, manager, touch, center, 10))
				using (CConnectionStatusText text = new CConnectionStatusText(frontEnd, manager, new Vector2(900, 200), 10))
				{
					// The controls pick up the manager's state only in Update, so they are updated
					// before every read.
					Action update = () => { button.Update(null); text.Update(null); };
					update();
					Assert.Equal(TEegConnectionState.Failed_Searching, manager.State);
					Assert.Equal("Could not find a Bluetooth paired device.", StatusText(text));
					Assert.Equal(TEegConnectionState.Failed_Searching, ShownOverlay(button));

					UseHeadsetFile("offhead.txt");
					CGameHarness.Tap(touch, center);
					update();
					Assert.Equal("Connecting...", StatusText(text));
					Assert.Equal(TEegConnectionState.Connecting, ShownOverlay(button));
					// With zero seconds, RunFor only renders frames until the condition holds,
					// updating the controls on each pass so that the next check sees current text.
					RunFor(harness, 0, () => { update(); return manager.State == TEegConnectionState.Connected; });
					Assert.Equal("Connection: Good", StatusText(text));
					Assert.Equal(TEegConnectionState.Connected, ShownOverlay(button));
					// Waits for the quality text to turn Poor; RunFor throws TimeoutException if
					// that takes over ten seconds.
					RunFor(harness, 0, () => { update(); return StatusText(text) == "Connection: Poor"; });
				}
			}
		}

		/// <summary>
		/// A clean recording gives a first-filter mean of 18 to 22 and a second-filter mean of at
		/// most a tenth of that. Yes on the completion dialog saves the baseline and switches to
		/// the football scenario.
		/// </summary>
		[Fact]
		public void BaselineRecordsTheBandAndYesSavesItAndStartsTheEegGame()
		{
			UseHeadsetFile("clean.txt");
			using (CGameHarness harness = StartConnected())
			{
				CAssessmentScenario baseline = (CAssessmentScenario)harness.Request(TScenarioType.Assessment);
				RecordBaseline(harness, baseline);
				Assert.Equal("Daily Baseline Completed!", AlertDialog.Latest.Title);
				AlertDialog.Latest.Click(DialogButtonType.Positive);
				// One frame lets the game act on the dialog's choice before the active scenario is
				// checked.
				harness.Frames(1);

				Assert.IsType<CFootballScenario>(harness.ActiveScenario);
				// A new CPlayerSettings loads from the settings file, so this reads what was
				// saved.
				CFilterAssessmentData[] filters = new CPlayerSettings().AssessmentData.GetAverageData(TEegProtocolId.CalmAwareness).FilterData.ToArray();
				Assert.InRange(filters[0].TrainingMean, 18, 22);
				Assert.InRange(filters[0].SnippedMean, 18, 22);
				Assert.InRange(filters[1].TrainingMean, 0, filters[0].TrainingMean / 10);
			}
		}

		/// <summary>
		/// The artifacts sample brings up the relax message during recording. No on the error
		/// dialog returns to the front end and saves nothing for the protocol.
		/// </summary>
		[Fact]
		public void BaselineShowsTheArtifactsAndNoDiscardsIt()
		{
			UseHeadsetFile("artifacts.txt");
			using (CGameHarness harness = StartConnected())
			{
				CAssessmentScenario baseline = (CAssessmentScenario)harness.Request(TScenarioType.Assessment);
				CImageTextDrawable error = CGameHarness.Get<CImageTextDrawable>(baseline, "ErrorText");
				// Recording runs at least 1.2 seconds and until the error text has appeared.
				RecordBaseline(harness, baseline, () => error.Visible);
				Assert.Equal("Relax your face and keep still.", error.Text);
				Assert.Equal("Baseline Completed With Errors.", AlertDialog.Latest.Title);
				AlertDialog.Latest.Click(DialogButtonType.Negative);
				harness.Frames(1);

				Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				Assert.False(new CPlayerSettings().AssessmentData.CheckAnyAssessments(TEegProtocolId.CalmAwareness));
			}
		}

		/// <summary>
		/// Compares shot chance and glow between a 30 µV and a 10 µV sine, then checks the brain
		/// overlay and message that each error brings up.
		/// </summary>
		[Fact]
		public void EegGameGivesAStrongSignalAHigherShotChanceAndShowsErrorsOnTheBrain()
		{
			UseHeadsetFile(SineFile(30));
			using (CGameHarness harness = StartConnected())
			{
				CFootballScenario game = StartEegGame(harness);
				CPlayEvaluatorBase player = CGameHarness.Get<List<CPlayEvaluatorBase>>(game, "PlayEvaluators")[0];
				CSportsEeg eeg = CGameHarness.Get<CSportsEeg>(game, "SportsEeg");
				RunFor(harness, 0.5);
				double strong = ShotChance(player);
				float strongGlow = eeg.GlowOpacity;

				Reconnect(harness, SineFile(10));
				// After reconnecting, the warm-up flag must first drop and then return, so the
				// values read next come from the new signal.
				RunFor(harness, 0, () => !eeg.WarmedUp);
				RunFor(harness, 0, () => eeg.WarmedUp);
				RunFor(harness, 0.5);
				Assert.True(strong > ShotChance(player));
				Assert.True(strongGlow > eeg.GlowOpacity);

				CEegBrainSprite brain = CGameHarness.Get<CEegBrainSprite>(eeg, "BrainSprite");
				Reconnect(harness, "artifacts.txt");
				RunFor(harness, 0, () => eeg.Evaluator.EegError == TSimpleEegError.MuscleClenching);
				Assert.True(CGameHarness.Get<ISprite>(brain, "ExcessTensionSprite").Visible);
				Assert.Equal("Relax your face and keep still.", CGameHarness.Get<CImageTextDrawable>(eeg, "ErrorText").Text);
				// A muscle error brings the shot chance down to zero.
				Assert.Equal(0, ShotChance(player));
				Reconnect(harness, "offhead.txt");
				RunFor(harness, 0, () => eeg.Evaluator.EegError == TSimpleEegError.SignalPoor);
				Assert.True(CGameHarness.Get<ISprite>(brain, "CheckDeviceSprite").Visible);
				// The tension overlay hides again once the error has changed.
				Assert.False(CGameHarness.Get<ISprite>(brain, "ExcessTensionSprite").Visible);
				// With no filter in training there is nothing to score.
				Assert.Equal(0, CEegScoreCalculator.GetSystemScore(new double[0]));
			}
		}

		/// <summary>
		/// Plays the EEG game to its outro and checks the saved session mean and score, and that
		/// the daily and lifetime graphs each plot the single game.
		/// </summary>
		[Fact]
		public void EegGameSavesTheSessionAtTheEndAndTheGraphPlotsIt()
		{
			UseHeadsetFile(SineFile(30));
			using (CGameHarness harness = StartConnected())
			{
				CScenarioBase frontEnd = harness.ActiveScenario;
				CFootballScenario game = StartEegGame(harness);
				RunFor(harness, 0.5);
				CSportsEeg eeg = CGameHarness.Get<CSportsEeg>(game, "SportsEeg");
				// Each Step adds 100 ms of game time, so the rounds end without waiting in real
				// time; State is read by reflection and compared by name.
				while (CGameHarness.Get<object>(game, "State").ToString() != "Outro")
					Step(game, 100);

				CPlayerSettings saved = new CPlayerSettings();
				double[] means = saved.SessionData.GetSessionData(TEegProtocolId.CalmAwareness).Single().FilterTrainingMeans.ToArray();
				Assert.InRange(means[0], 27, 33);
				Assert.Equal(9, saved.AiDifficultyIndex);
				CGameData gameData = saved.GetGameData(saved.SelectedGameType);
				Assert.True(gameData.TotalScore > 0);
				Assert.Equal(eeg.GetDifficultyIndex(), gameData.DifficultyIndex);

				CTextureDrawable backing = new CTextureDrawable(frontEnd, 1, Vector2.Zero, LemonCore.FrontEndScenario.Textures.GraphBacking);
				CNeuroGraphHelper graphs = new CNeuroGraphHelper(saved, frontEnd, backing);
				Assert.Equal(1, graphs.GetGameCount());
				foreach (CGraph graph in new[] { graphs.GenerateDailyGraph(), graphs.GenerateLifetimeGraph() })
				{
					List<CGraphDatum> dots = CGameHarness.Get<List<CGraphDatum>>(CGameHarness.Get<CGraphLine>(graph, "DataLine"), "Dots");
					// The one game plots as dots at 0 and 1.
					Assert.Equal(new[] { 0.0, 1.0 }, dots.Select(d => d.YValue));
				}
				CGraphLine hidden = CGameHarness.Get<CGraphLine>(graphs.GenerateDailyGraph(), "DataLine");
				hidden.Visible = false;
				// A value added to a hidden line gives no visible dot.
				hidden.AddData(0.5);
				Assert.DoesNotContain(CGameHarness.Get<List<CGraphDatum>>(hidden, "Dots"), d => d.Visible);

				// New Game on the high-score screen, won too: at the top AI level that keeps the level.
				int top = NeuroSportConstants.AiDifficultyLevels.Length - 1;
				// This level is set in memory, but the last check reads it from the file, so the
				// second outro's save must keep it.
				harness.Game.PlayerSettings.AiDifficultyIndex = top;
				while (CGameHarness.Get<object>(game, "State").ToString() != "HighScore")
					Step(game, 100);
				// Taps the restart button through the high-score screen's own touch manager.
				CGameHarness.Tap(CGameHarness.Get<CTouchManager>(CGameHarness.Get<CHighScoreScreen>(game, "HighScoreScreen"), "TouchManager"), HighScoreConstants.RestartButtonCenter);
				// Stepping inside the condition moves game time on until play resumes.
				RunFor(harness, 0, () => { Step(game, 100); return CGameHarness.Get<object>(game, "State").ToString() == "Playing"; });
				RunFor(harness, 0.5);
				while (CGameHarness.Get<object>(game, "State").ToString() != "Outro")
					Step(game, 100);
				Assert.Equal(top, new CPlayerSettings().AiDifficultyIndex);
			}
		}

		/// <summary>
		/// Stores an assessment with training means of 20 and 1.4, so the game has a baseline to
		/// compare against. It then requests the game and waits for the EEG warm-up.
		/// </summary>
		CFootballScenario StartEegGame(CGameHarness harness)
		{
			CPlayerSettings settings = harness.Game.PlayerSettings;
			settings.AssessmentData.AddAssessment(new CProtocolAssessmentData(TEegProtocolId.CalmAwareness, DateTime.Now,
				new[] { new CFilterAssessmentData(0.3, 20, 0.3, 20), new CFilterAssessmentData(0.1, 1.4, 0.1, 1.4) }));
			CFootballScenario game = (CFootballScenario)harness.Request(TScenarioType.Sports_NeuroFootball);
			CSportsEeg eeg = CGameHarness.Get<CSportsEeg>(game, "SportsEeg");
			RunFor(harness, 0, () => eeg.WarmedUp);
			return game;
		}

		/// <summary>
		/// GetShotChance is non-public, so it is invoked by reflection on the base type and the
		/// boxed result is unboxed as double.
		/// </summary>
		static double ShotChance(CPlayEvaluatorBase evaluator)
		{
			return (double)typeof(CPlayEvaluatorBase).GetMethod("GetShotChance", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(evaluator, null);
		}

		/// <summary>
		/// A headset file of a 17 Hz sine (in the 13-21 Hz band) of the given amplitude in µV.
		/// </summary>
		string SineFile(double amplitude)
		{
			// Sample n lies at n/512 s, so the 1024 lines span two seconds. For example, at n =
			// 128 the angle is 2π·17·128/512 = 8.5π, whose sine is 1, so the value is the full
			// amplitude. InvariantCulture writes a dot as the decimal separator.
			string file = Path.GetTempFileName();
			TempFiles.Add(file);
			File.WriteAllLines(file, Enumerable.Range(0, 1024).Select(n => (amplitude * Math.Sin(2 * Math.PI * 17 * n / 512)).ToString(CultureInfo.InvariantCulture)));
			return file;
		}

		/// <summary>
		/// Runs the baseline through its spoken instructions and warm-up, records about a second
		/// of signal (until the condition holds), lets its set time run out in game time and waits
		/// for the save dialog.
		/// </summary>
		void RecordBaseline(CGameHarness harness, CAssessmentScenario baseline, Func<bool> recorded = null)
		{
			// Three 4-second game-time steps carry the scenario past its instructions, and then
			// real frames run until the countdown state.
			harness.Frames(1);
			for (int i = 0; i < 3; i++)
				Step(baseline, 4000);
			RunFor(harness, 0, () => CGameHarness.Get<object>(baseline, "State").ToString() == "AssessmentCountdown");
			// With no condition, this waits only the 1.2 seconds.
			RunFor(harness, 1.2, recorded);
			// The 30-second step runs out the set time, and the extra second lets the scenario
			// reach its dialog.
			Step(baseline, 30000);
			Step(baseline, 1000);
		}

		/// <summary>
		/// Frames run while less than the given time has passed or the condition is still false, so
		/// both must be met before it returns. Past ten seconds of wall time it throws
		/// TimeoutException. With zero seconds and no condition it returns at once.
		/// </summary>
		static void RunFor(CGameHarness harness, double seconds, Func<bool> until = null)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds || (until != null && !until()))
			{
				if (clock.Elapsed.TotalSeconds > 10)
					throw new TimeoutException();
				harness.Frames(1);
			}
		}

		/// <summary>
		/// The scenario's own Update with a frame of the given game time, for waits that rest on
		/// game time (sounds, the baseline's set time, the game's rounds).
		/// </summary>
		static void Step(CScenarioBase scenario, double milliseconds)
		{
			// Total time is zero and elapsed time is the given span; the scenario is updated
			// directly, outside the game's loop.
			scenario.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)));
		}

		/// <summary>
		/// The caller must set the headset file before this, since the game connects while it
		/// loads.
		/// </summary>
		static CGameHarness StartConnected()
		{
			CGameHarness harness = new CGameHarness().Start();
			CEegConnectionManager manager = CGameHarness.Get<CEegConnectionManager>(harness.Game, "ConnectionManager");
			RunFor(harness, 0, () => manager.State == TEegConnectionState.Connected);
			return harness;
		}

		static string StatusText(CConnectionStatusText text)
		{
			return CGameHarness.Get<CImageTextDrawable>(text, "Sprite").Text;
		}

		static TEegConnectionState ShownOverlay(CConnectionButton button)
		{
			// Single throws unless exactly one overlay is visible, so this also checks that the
			// button never shows two states.
			return CGameHarness.Get<Dictionary<TEegConnectionState, CTextureDrawable>>(button, "StateOverlays").Single(o => o.Value.Visible).Key;
		}

		/// <summary>
		/// Polls the manager as CMainGame's Update does, noting each state it passes through.
		/// </summary>
		static List<TEegConnectionState> StatesUntilConnected(CEegConnectionManager manager)
		{
			List<TEegConnectionState> states = new List<TEegConnectionState> { manager.State };
			// After ten seconds it returns what it has seen, and the caller's assertion then
			// fails.
			DateTime end = DateTime.Now.AddSeconds(10);
			while (manager.State != TEegConnectionState.Connected && DateTime.Now < end)
			{
				Thread.Sleep(5);
				manager.Update();
				// Only changes are recorded, so a state held over several polls appears once.
				if (states[states.Count - 1] != manager.State)
					states.Add(manager.State);
			}
			return states;
		}
	}
}
