/*
 * Drives the front end with taps, Back presses and frames on a game started by CGameHarness, and
 * checks screen changes, player settings and the links the game opens. Tap and TapPopup give a
 * press and a release to the touch manager of the shown screen or of the exit popup, then run one
 * frame so the game reacts; Back does the same through the game's back handling. Settings are
 * seeded by saving a CPlayerSettings into the harness's HOME before Start, and some tests read
 * them back from a new CPlayerSettings or a restarted game. Urls redirects the console to collect
 * the view-intent lines written while an action runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using SolviZa.LemonCore;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Xunit;

namespace SolviZa.Tests
{
	public class FrontEndTests
	{
		[Fact]
		public void EulaComesFirstAgreeNeedsTheTickAndCancelEndsTheApp()
		{
			// Start(false) saves no agreement, so the loading scenario hands over to the EULA
			// screen.
			using (CGameHarness harness = new CGameHarness().Start(false))
			{
				Assert.Equal(TScreenType.Eula, ActiveScreen(harness));
				// The EULA button opens exactly one link.
				Assert.Single(Urls(() => Tap(harness, EulaConstants.EulaButtonCenter)));
				// Agree without the tick, a tick and untick, then Agree again: none of these
				// leaves the screen or saves the agreement.
				Tap(harness, EulaConstants.AgreeCenter);
				Tap(harness, EulaConstants.CheckboxCenter);
				Tap(harness, EulaConstants.CheckboxCenter);
				Tap(harness, EulaConstants.AgreeCenter);
				Assert.Equal(TScreenType.Eula, ActiveScreen(harness));
				// A new CPlayerSettings reads the saved state, not the running game's copy.
				Assert.False(new CPlayerSettings().AgreedToEula);

				Tap(harness, EulaConstants.CheckboxCenter);
				Tap(harness, EulaConstants.AgreeCenter);
				Assert.Equal(TScreenType.Main, ActiveScreen(harness));
				Assert.True(new CPlayerSettings().AgreedToEula);
			}
			// A second game in a new HOME, again without agreement, checks Cancel.
			using (CGameHarness harness = new CGameHarness().Start(false))
			{
				Tap(harness, EulaConstants.CancelCenter);
				// Cancel leaves the game's Active flag false.
				Assert.False(CGameHarness.Get<bool>(harness.Game, "Active"));
			}
		}

		[Fact]
		public void MainMenuChoicesComeBackAfterARestartAndGuestHasItsOwn()
		{
			// The harness is made without Start so settings can be saved into its HOME first.
			using (CGameHarness first = new CGameHarness())
			{
				CPlayerSettings seeded = new CPlayerSettings();
				seeded.GetGameData(TGameType.Attention).HighScore = 1234;
				seeded.Save();
				first.Start();
				CScreenBase main = first.Screen(TScreenType.Main);
				// The saved high score shows on the main screen, formatted by "N0" with the
				// current culture's group separators.
				Assert.Equal(1234.ToString("N0"), CGameHarness.Get<CImageTextDrawable>(main, "HighScore").Text);

				// Music and sound are muted, then Guest is switched on; the guest has music
				// unmuted and a high score of 0, apart from the player's own.
				Tap(first, MainConstants.MusicCenter);
				Tap(first, MainConstants.SoundCenter);
				Tap(first, MainConstants.GuestCenter);
				Assert.True(first.Game.PlayerSettings.Guest);
				Assert.False(CGameHarness.Get<CToggleButton>(main, "MusicMuteButton").Selected);
				Assert.Equal("0", CGameHarness.Get<CImageTextDrawable>(main, "HighScore").Text);
				// Leaving Guest brings back the player's muted music.
				Tap(first, MainConstants.GuestCenter);
				Assert.True(CGameHarness.Get<CToggleButton>(main, "MusicMuteButton").Selected);
				Tap(first, MainConstants.ExitCenter);
				// OK ends the game, and RunUntil waits for GameRunning to go false before the game
				// is disposed.
				TapPopup(first, ExitConatants.OkCenter);
				first.RunUntil(() => !CGameHarness.Get<bool>(first.Game, "GameRunning"));
				first.Game.Dispose();

				// The game started again is the one the harness disposes at the end.
				first.Game = new CGameHarness(first.Home).Start().Game;
				CPlayerSettings settings = first.Game.PlayerSettings;
				// After the restart, music and sound are still muted and Guest is off, as they
				// were at exit.
				Assert.False(settings.MusicEnabled);
				Assert.False(settings.SoundEffectsEnabled);
				Assert.False(settings.Guest);
				Assert.Equal(TGameType.Attention, settings.SelectedGameType);
				Assert.Equal(1, settings.GameCount);
				Assert.True(CGameHarness.Get<CToggleButton>(first.Screen(TScreenType.Main), "SoundMuteButton").Selected);
			}
		}

		[Fact]
		public void FreeEditionGateLeadsOnlyToTheAdScreen()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				// The second protocol, the second and third games and Upgrade each open the Ad
				// screen, and Back returns to Main.
				foreach (Vector2 locked in new[] { MainConstants.ProtocolCenter2, MainConstants.GameCenters[1], MainConstants.GameCenters[2], MainConstants.UpgradeCenter })
				{
					Tap(harness, locked);
					Assert.Equal(TScreenType.Ad, ActiveScreen(harness));
					Back(harness);
					Assert.Equal(TScreenType.Main, ActiveScreen(harness));
				}
				// None of these taps changed the selected game or the game count.
				Assert.Equal(TGameType.Attention, harness.Game.PlayerSettings.SelectedGameType);
				Assert.Equal(1, harness.Game.PlayerSettings.GameCount);

				List<string> urls = Urls(() =>
				{
					Tap(harness, MainConstants.ConnectionButtonCenter);
					Tap(harness, MainConstants.UpgradeCenter);
					Tap(harness, Constants.AdUpgradeCenter);
				});
				// The three taps open exactly two different links; Distinct lets a link be opened
				// more than once.
				Assert.Equal(2, urls.Distinct().Count());
			}
		}

		[Fact]
		public void OptionsAreSavedOnLeavingAndResetWipesTheSelectedGameOnlyOnOk()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CPlayerSettings seeded = new CPlayerSettings();
				seeded.GetGameData(TGameType.Attention).HighScore = 500;
				seeded.GetGameData(TGameType.Neruo).HighScore = 700;
				seeded.AttentionData.Add(new CAttentionData(DateTime.Now, 400f));
				seeded.Save();
				harness.Start();
				CPlayerSettings settings = harness.Game.PlayerSettings;
				// Setup opens the Options screen.
				Tap(harness, MainConstants.SetupCenter);
				CScreenBase options = harness.Screen(TScreenType.Options);

				// The difficulty arrows: the upper half of the image raises, the lower half lowers.
				CTextureDrawable arrows = CGameHarness.Get<CTextureDrawable>(CGameHarness.Get<CUpDownButton>(
					CGameHarness.Get<CUpDownNumberButton>(options, "DifficultyButtons"), "Button"), "Sprite");
				// Top centre of the arrows image: a quarter down lies in the raising half and
				// three quarters down in the lowering half, so two raises and one lower give the
				// index 1 checked below.
				Vector2 arrowsTop = arrows.Position + new Vector2(arrows.Width / 2, 0);
				Tap(harness, arrowsTop + new Vector2(0, arrows.Height / 4));
				Tap(harness, arrowsTop + new Vector2(0, arrows.Height / 4));
				Tap(harness, arrowsTop + new Vector2(0, arrows.Height * 3 / 4));
				// One tap turns auto-adjust off.
				Tap(harness, OptionsConstants.AutoAdjustCenter);

				CTextureDrawable musicBar = CGameHarness.Get<CTextureDrawable>(CGameHarness.Get<CMuteSlider>(options, "MusicSlider"), "Bar");
				CTouchManager touch = CGameHarness.Get<CTouchManager>(options, "TouchManager");
				// A drag on the music bar, pressed near its start and released at its centre,
				// gives a volume near 0.5.
				touch.Pressed(touch, 1, musicBar.Position + new Vector2(0, 5));
				touch.Moved(touch, 1, musicBar.GetRelativePosition(TImageAlignment.Center));
				touch.Released(touch, 1, musicBar.GetRelativePosition(TImageAlignment.Center));
				CTextureDrawable soundBar = CGameHarness.Get<CTextureDrawable>(CGameHarness.Get<CMuteSlider>(options, "SoundEffectSlider"), "Bar");
				// The sound mute button sits at a fixed offset from the sound bar's bottom centre;
				// tapping it mutes sound effects.
				Tap(harness, soundBar.GetRelativePosition(TImageAlignment.BottomCenter) + OptionsConstants.SoundButtonOffset);
				// Back leaves Options, and the checks below read what it saved.
				Back(harness);

				Assert.Equal(TScreenType.Main, ActiveScreen(harness));
				CGameData attention = settings.GetGameData(TGameType.Attention);
				Assert.Equal(1, attention.DifficultyIndex);
				Assert.False(attention.AutoAdjustDifficulty);
				// The bar's centre gives 0.5 within 0.02.
				Assert.Equal(0.5f, settings.MusicVolumePercent, 0.02f);
				Assert.True(settings.MusicEnabled);
				Assert.False(settings.SoundEffectsEnabled);

				Tap(harness, MainConstants.SetupCenter);
				Tap(harness, OptionsConstants.ResetCalmCenter);
				// Reset opens a dialog; Negative keeps the data, and a frame lets the game act on
				// the choice.
				AlertDialog.Latest.Click(DialogButtonType.Negative);
				harness.Frames(1);
				Assert.Equal(500, attention.HighScore);
				Assert.Single(settings.AttentionData);

				Tap(harness, OptionsConstants.ResetCalmCenter);
				// Positive wipes only the Attention high score and history; auto-adjust stays off,
				// and Neruo keeps its 700.
				AlertDialog.Latest.Click(DialogButtonType.Positive);
				harness.Frames(1);
				Assert.Equal(0, attention.HighScore);
				Assert.Empty(settings.AttentionData);
				Assert.False(attention.AutoAdjustDifficulty);
				Assert.Equal(700, settings.GetGameData(TGameType.Neruo).HighScore);
			}
		}

		[Fact]
		public void InfoScrollsShowsTheManifestVersionAndOpensItsLinks()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				Tap(harness, MainConstants.InfoCenter);
				CScreenBase info = harness.Screen(TScreenType.Info);
				XNamespace android = "http://schemas.android.com/apk/res/android";
				// versionName is read from the manifest in the test output folder, and the Version
				// text must match it.
				string version = (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute(android + "versionName");
				Assert.Equal("Version: " + version, CGameHarness.Get<CImageTextDrawable>(info, "Version").Text);

				CTextBox text = CGameHarness.Get<CTextBox>(CGameHarness.Get<CScrollingTextBox>(info, "TextBox"), "TextBox");
				float top = text.TextPosition.Y;
				CTouchManager touch = CGameHarness.Get<CTouchManager>(info, "TouchManager");
				// An upward drag of 200 units, with frames in between so the text box follows; its
				// text must move up.
				touch.Pressed(touch, 1, new Vector2(500, 450));
				harness.Frames(2);
				touch.Moved(touch, 1, new Vector2(500, 250));
				harness.Frames(2);
				touch.Released(touch, 1, new Vector2(500, 250));
				Assert.True(text.TextPosition.Y < top);

				List<string> urls = Urls(() =>
				{
					foreach (Vector2 link in new[] { InfoConstants.EulaCenter, InfoConstants.PrivacyCenter, InfoConstants.RateCenter, InfoConstants.WebsiteCenter })
						Tap(harness, link);
				});
				// The four links must all differ.
				Assert.Equal(4, urls.Distinct().Count());
				Back(harness);
				Assert.Equal(TScreenType.Main, ActiveScreen(harness));
			}
		}

		[Fact]
		public void GraphPlotsTodayAndEachDayAndSaysWhenThereIsTooLittle()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CPlayerSettings seeded = new CPlayerSettings();
				// Sessions from two days ago and yesterday and two from today, with scores 500,
				// 400, 300 and 300.
				foreach (int daysAgo in new[] { 2, 1, 0, 0 })
					seeded.AttentionData.Add(new CAttentionData(DateTime.Now.AddDays(-daysAgo), 300f + 100 * daysAgo));
				seeded.Save();
				harness.Start();
				Tap(harness, MainConstants.GraphCenter);
				CScreenBase graph = harness.Screen(TScreenType.Graph);
				Assert.Equal("Total Games: 4", CGameHarness.Get<CImageTextDrawable>(graph, "TotalGames").Text);
				// Two dots for today's two sessions, and three on the lifetime graph, one per day.
				Assert.Equal(2, Dots(CGameHarness.Get<CGraph>(graph, "DailyGraph")));
				Tap(harness, GraphConstants.LifetimeButtonCenter);
				Assert.Equal(3, Dots(CGameHarness.Get<CGraph>(graph, "LifetimeGraph")));
				Back(harness);

				// Dropping the first three entries leaves one session from today, too little for
				// either graph, so each shows its own no-data message.
				harness.Game.PlayerSettings.AttentionData.RemoveRange(0, 3);
				Tap(harness, MainConstants.GraphCenter);
				Assert.Equal(GraphConstants.DailyNoDataMessage, NoData(CGameHarness.Get<CGraph>(graph, "DailyGraph")));
				Assert.Equal(GraphConstants.LifetimeNoDataMessage, NoData(CGameHarness.Get<CGraph>(graph, "LifetimeGraph")));
			}
		}

		[Fact]
		public void ExitPopupClosesOnNoOrBackAndYesSavesAndEndsTheApp()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				CScreenBase main = harness.Screen(TScreenType.Main);
				Tap(harness, MainConstants.ExitCenter);
				Assert.NotNull(CGameHarness.Get<CExitPopup>(main, "ExitPopup"));
				TapPopup(harness, ExitConatants.CancelCenter);
				Assert.Null(CGameHarness.Get<CExitPopup>(main, "ExitPopup"));
				// On Main with no popup, Back opens it; with the popup open, a second Back closes
				// it, and the game stays Active.
				Back(harness);
				Assert.NotNull(CGameHarness.Get<CExitPopup>(main, "ExitPopup"));
				Back(harness);
				Assert.Null(CGameHarness.Get<CExitPopup>(main, "ExitPopup"));
				Assert.True(CGameHarness.Get<bool>(harness.Game, "Active"));

				// Music is muted first and must still be off after OK.
				Tap(harness, MainConstants.MusicCenter);
				Tap(harness, MainConstants.ExitCenter);
				List<string> urls = Urls(() =>
				{
					// Rate and Website each open a different link and leave the popup open for the
					// OK tap.
					TapPopup(harness, ExitConatants.RateCenter);
					TapPopup(harness, ExitConatants.WebsiteCenter);
				});
				Assert.Equal(2, urls.Distinct().Count());
				TapPopup(harness, ExitConatants.OkCenter);
				Assert.False(CGameHarness.Get<bool>(harness.Game, "Active"));
				Assert.False(harness.Game.PlayerSettings.MusicEnabled);
			}
		}

		static TScreenType ActiveScreen(CGameHarness harness)
		{
			// Reads the front-end scenario's field, so these helpers need the front end to be the
			// active scenario.
			return CGameHarness.Get<TScreenType>(harness.ActiveScenario, "ActiveScreen");
		}

		/// <summary>
		/// A tap on the screen shown, then a frame, as a finger would give it.
		/// </summary>
		static void Tap(CGameHarness harness, Vector2 position)
		{
			// The shown screen is looked up for each tap, so a tap after a screen change reaches
			// the new screen.
			CGameHarness.Tap(CGameHarness.Get<CTouchManager>(harness.Screen(ActiveScreen(harness)), "TouchManager"), position);
			harness.Frames(1);
		}

		static void TapPopup(CGameHarness harness, Vector2 position)
		{
			// The popup is read from the main screen, so the exit popup must be open; when it is
			// closed, Get returns null and the next Get fails.
			CExitPopup popup = CGameHarness.Get<CExitPopup>(harness.Screen(TScreenType.Main), "ExitPopup");
			CGameHarness.Tap(CGameHarness.Get<CTouchManager>(popup, "TouchManager"), position);
			harness.Frames(1);
		}

		/// <summary>
		/// The Back key, as the game reads it in its update.
		/// </summary>
		static void Back(CGameHarness harness)
		{
			harness.Back();
			harness.Frames(1);
		}

		/// <summary>
		/// The URLs the game opened while running the action (the stand-in prints each).
		/// </summary>
		static List<string> Urls(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			// The console is redirected only while the action runs, and finally restores it even
			// if the action throws.
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			// Only lines that start with a VIEW intent and an http link count.
			return output.ToString().Split('\n').Where(l => l.StartsWith("android.intent.action.VIEW http")).ToList();
		}

		static int Dots(CGraph graph)
		{
			// Counts the entries in the DataLine's Dots list.
			return CGameHarness.Get<List<CGraphDatum>>(CGameHarness.Get<CGraphLine>(graph, "DataLine"), "Dots").Count;
		}

		static string NoData(CGraph graph)
		{
			return CGameHarness.Get<CImageTextDrawable>(graph, "NoDataMessage").Text;
		}
	}
}
