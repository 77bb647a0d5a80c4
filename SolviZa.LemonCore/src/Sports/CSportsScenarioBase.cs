/*
 * Base for timed sports games, run as a state machine inside Update. Intro leads to Playing for
 * PlayMs, then FinalAnimations until the point animations stop, then an Outro that fades in text
 * and saves scores. Next comes HighScore, or another Intro while games remain in the set. The
 * pause screen moves between Paused and the saved ResumeState, and its Exit action, like the high
 * score screen's exit, sets End, which ends the scenario. Derived games supply the difficulty
 * index and may override each step.
 */
using System;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports
{
	internal abstract class CSportsScenarioBase : CLemonScenarioBase
	{
		private enum TState
		{
			//	Order based on calls from Update().

			Intro,
			Playing,
			FinalAnimations,
			Outro,
			Paused,
			HighScore,
			End
		}

		private CTextureDrawable HudBar;
		private TimeSpan StateTime = TimeSpan.Zero;
		private TState State;
		private CImageTextDrawable OutroText;
		private CPauseScreen PauseScreen;
		private TState ResumeState;
		private CSoundList GameOverSoundList;
		private CHighScoreScreen HighScoreScreen;
		private CImageTextDrawable RestartText;
		/// <summary>
		/// This counts down once per finished game. At zero, the high score screen is shown.
		/// </summary>
		private int RemainingGameCount;

		protected CPointKeeper PointKeeper;
		protected CTouchManager TouchManager;
		protected CSoundSystem SoundSystem;
		protected CPlayerSettings PlayerSettings;
		private CImageTextDrawable DifficultyText;
		protected bool EventsRigged;

		public CSportsScenarioBase(TScenarioType scenarioType_, IAppSystems appSystems_, CAssetManager assetManager_, int gameCount)
			: base(scenarioType_, appSystems_, assetManager_)
		{
			HudBar = new CTextureDrawable(this, (int)TZLayer.HudBar, Vector2.Zero, SportsTextures.HudBar);

			RemainingGameCount = gameCount;

			PlayerSettings = ((ILemonAppSystems)AppSystems).PlayerSettings;
			float musicVolume = PlayerSettings.GetEffectiveMusicVolume();
			float seVolume = PlayerSettings.GetEffectiveSoundEffectVolume();
			SoundSystem = new CSoundSystem(this, musicVolume, seVolume);

			PointKeeper = new CPointKeeper(this, (int)TZLayer.HudItem);
			TouchManager = new CTouchManager(DrawManager);
			PauseScreen = new CPauseScreen(this, TouchManager, (int)TZLayer.PauseScreen);
			PauseScreen.Use = TPauseScreenUse.ExitOnly;

			GameOverSoundList = new CSoundList(SoundSystem);
			foreach (CWavInfo w in SportsWavs.GameOverSounds)
			{
				GameOverSoundList.Add(w);
			}

			HighScoreScreen = new CHighScoreScreen(this, SoundSystem, (int)TZLayer.HighScoreScreen, RemainingGameCount);

			DifficultyText = new CImageTextDrawable(this, (int)TZLayer.HudItem, SportsConstants.DifficultyMiddleLeft, SportsFonts.Difficulty, "");
			DifficultyText.Alignment = TImageAlignment.MiddleLeft;
			DifficultyText.Tint = Color.Black;

			// KeepScreenOn is turned on for the whole scenario and turned off again in Dispose.
			AppSystems.Platform.KeepScreenOn = true;
		}

		public override void Dispose()
		{
			AppSystems.Platform.KeepScreenOn = false;
			SafeDispose.Dispose(ref PointKeeper);
			SafeDispose.Dispose(ref OutroText);
			SafeDispose.Dispose(ref SoundSystem);
			SafeDispose.Dispose(ref GameOverSoundList);
			SafeDispose.Dispose(ref RestartText);
			SafeDispose.Dispose(ref HudBar);
			SafeDispose.Dispose(ref DifficultyText);

			base.Dispose();
		}

		protected virtual void RigEvents(bool add)
		{
			if (add)
			{
				PauseScreen.PauseScreenEvent += PauseScreen_Event;
				HighScoreScreen.Finished += HighScoreScreen_Finished;
			}
			else if (EventsRigged)
			{
				PauseScreen.PauseScreenEvent -= PauseScreen_Event;
				HighScoreScreen.Finished -= HighScoreScreen_Finished;
			}

			EventsRigged = add;
		}

		public override void SetVisible(bool visible)
		{
		}

		protected abstract int GetDifficultyIndex();

		protected virtual bool CheckIntroDone()
		{
			// With no restart text, the intro ends on the first update. With restart text, it ends
			// when Update disposes that text after 5000 ms.
			return (RestartText == null);
		}

		protected virtual void StartPlaying()
		{
			State = TState.Playing;
			StateTime = TimeSpan.Zero;
			PauseScreen.Use = TPauseScreenUse.PlayPause;
		}

		protected virtual void StopPlaying()
		{
			State = TState.FinalAnimations;
			StateTime = TimeSpan.Zero;
		}

		protected virtual bool CheckFinalAnimationComplete()
		{
			return (!PointKeeper.AnimatingPoints);
		}

		public override void Update(GameTime gameTime)
		{
			if (State != TState.HighScore)
			{
				// Touch input is not processed while the high score screen is showing.
				TouchManager.Update(gameTime);
			}
			SoundSystem.Update(gameTime);

			//	Difficulty is zero-based inside, but showing up as 1-based on the UI should be easier for people to understand.
			int adjustedDifficultyIndex = 1 + GetDifficultyIndex();
			DifficultyText.Text = string.Format(SportsConstants.DifficultyFormat, adjustedDifficultyIndex);

			switch (State)
			{
				case TState.Intro:
					if (CheckIntroDone())
					{
						StartPlaying();
					}
					else
					{
						StateTime += gameTime.ElapsedGameTime;
						if (StateTime.TotalMilliseconds >= 5 * 1000)
						{
							SafeDispose.Dispose(ref RestartText);
						}
					}
					break;
				case TState.Playing:
					UpdateNormalSystems(gameTime);
					StateTime += gameTime.ElapsedGameTime;
					if (StateTime.TotalMilliseconds >= SportsConstants.PlayMs)
					{
						StopPlaying();
					}
					break;
				case TState.FinalAnimations:
					UpdateNormalSystems(gameTime);
					if (CheckFinalAnimationComplete())
					{
						StartOutro();
					}
					break;
				case TState.Outro:
					UpdateNormalSystems(gameTime);
					StateTime += gameTime.ElapsedGameTime;

					GameOverSoundList.Update(gameTime);

					// For example, if OutroFadeMs were 1000, then 250 ms into the outro the
					// opacity is 0.25. The ratio is capped at 1, so the text stays fully opaque
					// until OutroMs.
					double ratio = (StateTime.TotalMilliseconds / SportsConstants.OutroFadeMs);
					if (ratio > 1)
					{
						ratio = 1;
					}
					OutroText.Opacity = (float)ratio;

					if (StateTime.TotalMilliseconds >= SportsConstants.OutroMs)
					{
						State = TState.HighScore;
						RemainingGameCount--;
						if (RemainingGameCount == 0)
						{
							SoundSystem.PauseMusic();
							// SaveData already ran in StartOutro, so the high score and total
							// shown here already include this game.
							CGameData data = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
							HighScoreScreen.Start(PointKeeper.PointTotal, data.HighScore, data.TotalScore);
						}
						else
						{
							// More games remain in the set, so play goes back to Intro with a "New
							// Game" message.
							Restart("New Game");
						}
					}
					break;
				case TState.HighScore:
					HighScoreScreen.Update(gameTime);
					break;
				case TState.End:
					InvokeEndScenario();
					break;
				// Nothing advances while paused, including StateTime, so the timers continue from
				// where they stopped.
				case TState.Paused:
					// No-op
					break;
				default:
					throw new System.Exception("Unexpected game state: " + State.ToString());
			}
		}

		protected virtual void UpdateNormalSystems(GameTime gameTime)
		{
			PointKeeper.Update(gameTime);
		}

		protected virtual void GetOutroUi(out string text, out Color color)
		{
			text = "TODO: outro text";
			color = Color.White;
		}

		protected virtual void StartOutro()
		{
			State = TState.Outro;
			StateTime = TimeSpan.Zero;
			PauseScreen.Use = TPauseScreenUse.None;

			GameOverSoundList.Play();

			string text;
			Color color;
			GetOutroUi(out text, out color);
			OutroText = new CImageTextDrawable(this, (int)TZLayer.HudItem, SportsConstants.OutroTextCenter, SportsFonts.OutroText, text);
			OutroText.Alignment = TImageAlignment.Center;
			OutroText.Tint = color;
			OutroText.Opacity = 0f;

			SaveData();
		}

		protected virtual void SaveData()
		{
			// Points are capped at MaxScore before they are compared with the stored high score.
			int totalPoints = System.Math.Min(SportsConstants.MaxScore, PointKeeper.PointTotal);
			CGameData data = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
			if (data.HighScore < totalPoints)
			{
				data.HighScore = totalPoints;
				HighScoreScreen.FlagHighScore();
			}

			// The sum is taken as a long so that it cannot overflow int before it is capped at
			// MaxScore and cast back.
			long newTotal = data.TotalScore + totalPoints;
			newTotal = System.Math.Min(SportsConstants.MaxScore, newTotal);
			data.TotalScore = (int)newTotal;

			data.DifficultyIndex = GetDifficultyIndex();

			PlayerSettings.Save();
		}

		protected virtual void Restart(string text)
		{
			SoundSystem.StopAll();
			PointKeeper.Clear();
			State = TState.Intro;
			StateTime = System.TimeSpan.Zero;
			PauseScreen.Use = TPauseScreenUse.ExitOnly;

			// An empty string shows no message, so CheckIntroDone succeeds and play starts on the
			// next update.
			if (text != "")
			{
				RestartText = new CImageTextDrawable(this, (int)TZLayer.HudItem, SportsConstants.OutroTextCenter, SportsFonts.OutroText, text);
				RestartText.Alignment = TImageAlignment.Center;
				RestartText.Tint = Color.Blue;
			}

			SafeDispose.Dispose(ref OutroText);
		}

		public override bool HandleBackButton()
		{
			// While paused, the back button resumes through the pause screen instead of leaving
			// the scenario.
			if (State == TState.Paused)
			{
				PauseScreen.Resume();
				return true;
			}
			else
			{
				return base.HandleBackButton();
			}
		}

		protected virtual void Pause()
		{
			// The current state is saved so that Resume returns to it, whether that was Intro,
			// Playing, FinalAnimations or Outro.
			ResumeState = State;
			State = TState.Paused;
			SoundSystem.PauseMusic();

			DrawManager.SetAnimationState(TAnimationState.Paused);
		}

		protected virtual void Resume()
		{
			State = ResumeState;
			SoundSystem.ResumeMusic();

			DrawManager.SetAnimationState(TAnimationState.Normal);
		}

		private void PauseScreen_Event(CPauseScreen sender, TPauseScreenAction action)
		{
			switch (action)
			{
				case TPauseScreenAction.Pause:
					Pause();
					break;
				case TPauseScreenAction.Resume:
					Resume();
					break;
				case TPauseScreenAction.Restart:
					Restart("Restarting");
					break;
				case TPauseScreenAction.Exit:
					State = TState.End;
					break;
				default:
					throw new System.Exception("Unexpected action: " + action.ToString());
			}
		}

		private void HighScoreScreen_Finished(CHighScoreScreen sender, bool exit)
		{
			if (exit)
			{
				State = TState.End;
				return;
			}

			// Playing again after the high score screen restarts a full set, using the game count
			// from the settings.
			RemainingGameCount = PlayerSettings.GameCount;
			Restart("New Game");
		}
	}
}
