using System;
using System.Collections.Generic;
using System.Linq;
using Android.Media;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SolviZa.LemonCore;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.LemonCore.Sports;
using SolviZa.LemonCore.Sports.AttentionFootballScenario;
using SolviZa.ScenarioFrameworkCore;
using Xunit;
using Constants = SolviZa.LemonCore.Sports.AttentionFootballScenario.Constants;

namespace SolviZa.Tests
{
	/// <summary>
	/// The attention game as a player meets it: Play on the main screen, taps through the game's
	/// touch managers, and the game's own Update driven with a game time made here, so that a
	/// two-minute round need not take two minutes.
	/// </summary>
	public class AttentionGameTests
	{
		TimeSpan Total;

		[Fact]
		public void ASetIsPlayedAndItsResultReachesTheMenuAndGraph()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CAttentionFootballScenario game = StartGame(harness, s => s.GetGameData(TGameType.Attention).DifficultyIndex = 5);
				CPointKeeper points = CGameHarness.Get<CPointKeeper>(game, "PointKeeper");

				// A tap 450 ms into a glow scores by reaction time once the ball has flown; auto-adjust
				// makes it harder.
				RunUntilGlow(game);
				Step(game, 450);
				TapBall(game);
				Assert.Equal(6, Football(game).DifficultyIndex);
				for (int i = 0; i < 3; i++)
					Step(game, 500);
				Assert.Equal(Constants.ReactionThresholds[500], CGameHarness.Get<List<CPointStar>>(points, "Stars").Single().Points);

				// A tap on the dark ball, back from its flight, costs ErrantKickPoints; a glow left
				// alone costs MissPoints; the total shows.
				Assert.Equal("NotGlowing", GlowState(game));
				TapBall(game);
				Assert.Equal(5, Football(game).DifficultyIndex);
				Assert.Equal(95 + Constants.ErrantKickPoints, SettlePoints(game, points));
				Assert.Equal("45", CGameHarness.Get<CWrapTextDrawable>(points, "PointTotalSprite").Text);
				RunUntilGlow(game);
				Step(game, Constants.GlowMs);
				Assert.Equal(4, Football(game).DifficultyIndex);

				// The round's time runs out: its result is saved once the points have landed.
				Step(game, 120 * 1000);
				Assert.Equal(95 + Constants.ErrantKickPoints + Constants.MissPoints, SettlePoints(game, points));
				CPlayerSettings saved = new CPlayerSettings();
				CGameData data = saved.GetGameData(TGameType.Attention);
				Assert.Equal(450f, saved.AttentionData.Single().AverageReactionMs);
				Assert.Equal(new[] { 20, 20, 4 }, new[] { data.HighScore, data.TotalScore, data.DifficultyIndex });

				// After the outro the high-score screen shows, and its timeout returns to the menu.
				Step(game, 5000);
				CHighScoreScreen highScores = CGameHarness.Get<CHighScoreScreen>(game, "HighScoreScreen");
				Assert.Equal(HighScoreConstants.HighScoreMessage, CGameHarness.Get<CImageTextDrawable>(highScores, "Title").Text);
				Assert.Equal("20", CGameHarness.Get<CImageTextDrawable>(highScores, "LatestScore").Text);
				Step(game, HighScoreConstants.TimeoutMs);
				harness.Frames(2);
				CLemonScenarioBase frontEnd = Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				CScreenBase main = harness.Screen(TScreenType.Main);
				Assert.Equal("20", CGameHarness.Get<CImageTextDrawable>(main, "HighScore").Text);
				Assert.Equal("20", CGameHarness.Get<CImageTextDrawable>(main, "TotalScore").Text);
				CGameHarness.Tap(CGameHarness.Get<CTouchManager>(main, "TouchManager"), MainConstants.GraphCenter);
				harness.Frames(2);
				Assert.Equal("Total Games: 1", CGameHarness.Get<CImageTextDrawable>(harness.Screen(TScreenType.Graph), "TotalGames").Text);
			}
		}

		[Fact]
		public void PauseScreenHighScoreScreenAndBackLeadWhereTheyShould()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CAttentionFootballScenario game = StartGame(harness, s => { });
				CTouchManager touch = CGameHarness.Get<CTouchManager>(game, "TouchManager");
				MediaPlayer music = CGameHarness.Get<MediaPlayer>(CGameHarness.Get<IMusic>(CGameHarness.Get<CSoundSystem>(game, "SoundSystem"), "Music"), "MediaPlayer");
				Assert.Equal("Playing", State(game));

				// Pause stops the game and its music; Back on the pause screen plays on.
				CGameHarness.Tap(touch, SportsConstants.PauseButtonCenter);
				Assert.Equal("Paused", State(game));
				Assert.False(music.IsPlaying);
				harness.Back();
				Assert.Equal("Playing", State(game));
				Assert.True(music.IsPlaying);

				// Play on the pause screen plays on; Restart begins the round again after its intro.
				CGameHarness.Tap(touch, SportsConstants.PauseButtonCenter);
				CGameHarness.Tap(touch, SportsConstants.PlayButtonCenter);
				Assert.Equal("Playing", State(game));
				CGameHarness.Tap(touch, SportsConstants.PauseButtonCenter);
				CGameHarness.Tap(touch, SportsConstants.RestartButtonCenter);
				Assert.Equal("Intro", State(game));
				Assert.Equal("Restarting", CGameHarness.Get<CImageTextDrawable>(game, "RestartText").Text);
				Assert.Equal("Released", CGameHarness.Get<object>(music, "State").ToString());
				Step(game, 5000);
				Step(game, 10);
				Assert.Equal("Playing", State(game));

				// A ball kicked as the time runs out comes back with no glow, so no miss can follow.
				Step(game, 119 * 1000 - (int)CGameHarness.Get<TimeSpan>(game, "StateTime").TotalMilliseconds);
				TapBall(game);
				Assert.Equal("Playing", State(game));
				Step(game, 120 * 1000 - (int)CGameHarness.Get<TimeSpan>(game, "StateTime").TotalMilliseconds);
				for (int i = 0; i < 3; i++)
					Step(game, 500);
				Assert.Equal("Disabled", GlowState(game));

				// After the last round New Game plays the set again.
				while (State(game) != "HighScore")
					Step(game, 500);
				CGameHarness.Tap(CGameHarness.Get<CTouchManager>(CGameHarness.Get<CHighScoreScreen>(game, "HighScoreScreen"), "TouchManager"), HighScoreConstants.RestartButtonCenter);
				Assert.Equal("Intro", State(game));
				Assert.Equal("New Game", CGameHarness.Get<CImageTextDrawable>(game, "RestartText").Text);
				Step(game, 5000);
				Step(game, 10);

				// Home on the pause screen leaves for the menu; so does Back in play.
				CGameHarness.Tap(touch, SportsConstants.PauseButtonCenter);
				CGameHarness.Tap(touch, SportsConstants.HomeButtonCenter);
				harness.Frames(2);
				Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				game = StartGame(harness, null);
				harness.Back();
				Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				Assert.Single(new CPlayerSettings().AttentionData);
			}
		}

		[Fact]
		public void OptionsReachTheGameSoundVolumesMuteAndAutoAdjust()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CAttentionFootballScenario game = StartGame(harness, s => { s.MusicVolumePercent = 0.4f; s.SoundEffectVolumePercent = 0.5f; s.GetGameData(TGameType.Attention).DifficultyIndex = 5; });
				CSoundSystem sounds = CGameHarness.Get<CSoundSystem>(game, "SoundSystem");
				MediaPlayer music = CGameHarness.Get<MediaPlayer>(CGameHarness.Get<IMusic>(sounds, "Music"), "MediaPlayer");
				Assert.True(music.IsPlaying && music.Looping);
				Assert.Equal(-Math.Log(0.6), music.LeftVolume, 5);
				TapBall(game);
				// The sound's own clock, not OpenAL's, says it plays: the placeholder wav is 100 ms of
				// silence, which a slow frame can outlast.
				ISound kick = CGameHarness.Get<Dictionary<int, ISound>>(sounds, "Sounds").Values.Single();
				Assert.True(kick.IsPlaying());
				Assert.Equal(0.5f, CGameHarness.Get<SoundEffectInstance>(kick, "Instance").Volume);

				// Muted on the main screen: no music, and effects start nothing; with auto-adjust off a
				// kick leaves the difficulty as it was.
				harness.Back();
				harness.Game.PlayerSettings.GetGameData(TGameType.Attention).AutoAdjustDifficulty = false;
				CScreenBase main = harness.Screen(TScreenType.Main);
				CGameHarness.Tap(CGameHarness.Get<CTouchManager>(main, "TouchManager"), MainConstants.MusicCenter);
				CGameHarness.Tap(CGameHarness.Get<CTouchManager>(main, "TouchManager"), MainConstants.SoundCenter);
				game = StartGame(harness, null);
				sounds = CGameHarness.Get<CSoundSystem>(game, "SoundSystem");
				Assert.Null(CGameHarness.Get<IMusic>(sounds, "Music"));
				int difficulty = Football(game).DifficultyIndex;
				TapBall(game);
				Assert.False(CGameHarness.Get<Dictionary<int, ISound>>(sounds, "Sounds").Values.Single().IsPlaying());
				Assert.Equal(difficulty, Football(game).DifficultyIndex);
			}
		}

		static string State(CAttentionFootballScenario game)
		{
			return CGameHarness.Get<object>(game, "State").ToString();
		}

		CAttentionFootballScenario StartGame(CGameHarness harness, Action<CPlayerSettings> options)
		{
			if (options != null)
			{
				CPlayerSettings settings = new CPlayerSettings();
				options(settings);
				settings.Save();
				harness.Start();
			}
			CScreenBase main = harness.Screen(TScreenType.Main);
			CGameHarness.Tap(CGameHarness.Get<CTouchManager>(main, "TouchManager"), MainConstants.PlayCenter);
			harness.Frames(2);
			return Assert.IsType<CAttentionFootballScenario>(harness.ActiveScenario);
		}

		static CFootballManager Football(CAttentionFootballScenario game)
		{
			return CGameHarness.Get<CFootballManager>(game, "Football");
		}

		static string GlowState(CAttentionFootballScenario game)
		{
			return CGameHarness.Get<object>(CGameHarness.Get<CGlow>(CGameHarness.Get<CFootballIdle>(Football(game), "Idle"), "Glow"), "State").ToString();
		}

		/// <summary>
		/// A tap on the ball once it is on the screen (it comes up from below it).
		/// </summary>
		void TapBall(CAttentionFootballScenario game)
		{
			while (Football(game).IdlePosition.Y > 760)
				Step(game, 10);
			CGameHarness.Tap(CGameHarness.Get<CTouchManager>(game, "TouchManager"), Football(game).IdlePosition);
		}

		void Step(CAttentionFootballScenario game, int ms)
		{
			Total += TimeSpan.FromMilliseconds(ms);
			game.Update(new GameTime(Total, TimeSpan.FromMilliseconds(ms)));
		}

		void RunUntilGlow(CAttentionFootballScenario game)
		{
			while (GlowState(game) != "Glowing")
				Step(game, 10);
		}

		/// <summary>
		/// Lets a kick finish its flight and the points reach the total, in steps under a second
		/// (a point star moves by the milliseconds part of the step).
		/// </summary>
		int SettlePoints(CAttentionFootballScenario game, CPointKeeper points)
		{
			for (int i = 0; i < 3; i++)
				Step(game, 500);
			for (int i = 0; i < 20 && points.AnimatingPoints; i++)
				Step(game, 500);
			return points.PointTotal;
		}
	}
}
