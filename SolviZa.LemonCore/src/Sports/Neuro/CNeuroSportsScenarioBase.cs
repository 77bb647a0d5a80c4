namespace SolviZa.LemonCore.Sports.Neuro
{
using SolviZa.EegCore;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

// NeuroSport class, which is a microgame is which the player tries to beat the computer at a variety of tasks using YOUR BRAINWAVES!
internal abstract class CNeuroSportsScenarioBase : CSportsScenarioBase
{
   private double PlayerPointPercent;

   /// <summary>
   /// Index 0 is the player's headset evaluator and index 1 the computer; the order must match
   /// PlayerGraphics, since handlers map a sender to its graphic by list position.
   /// </summary>
   private List<CPlayEvaluatorBase> PlayEvaluators = new List<CPlayEvaluatorBase>(2);
   private CScoreBoard ScoreBoard;
   private CSportsEeg SportsEeg;
   /// <summary>
   /// Derived classes fill this with the player's graphics at index 0 and the computer's at index
   /// 1, before events are rigged.
   /// </summary>
   protected List<CPlayerGraphicsBase> PlayerGraphics = new List<CPlayerGraphicsBase>(2);

   public CNeuroSportsScenarioBase(TScenarioType scenarioType_, IAppSystems appSystems_, CAssetManager assetManager_, int gameCount, IConstEegSystemSettings eegSettings)
      : base(scenarioType_, appSystems_, assetManager_, gameCount)
   {
      this.ScoreBoard = new CScoreBoard(this);

      CGameData gameData = this.PlayerSettings.GetGameData(this.PlayerSettings.SelectedGameType);

      this.SportsEeg = new CSportsEeg(this,
                                      this.SoundSystem,
                                      eegSettings,
                                      (int)TZLayer.HudItem,
                                      gameData.AutoAdjustDifficulty,
                                      gameData.DifficultyIndex);

      // Added first so the player sits at index 0, which the shoot and score handlers rely on.
      this.PlayEvaluators.Add(new CEegPlayEvaluator(this.SportsEeg.Evaluator));
      this.PlayEvaluators.Add(new CAiPlayEvaluator(this.PlayerSettings.AiDifficultyIndex));

      this.SportsEeg.EegMusic.Start();
   } // End of constructor.

   public override void Dispose()
   {
      SafeDispose.Dispose(ref this.ScoreBoard);
      SafeDispose.DisposeList(this.PlayerGraphics);
      SafeDispose.Dispose(ref this.SportsEeg);

      base.Dispose();
   } // End of Dispose.

   protected override int GetDifficultyIndex()
   {
      return this.SportsEeg.GetDifficultyIndex();
   } // End of GetDifficultyIndex.

   protected override void RigEvents(bool add)
   {
      if (add == true)
      {
         foreach (CPlayerGraphicsBase playerGraphics in this.PlayerGraphics)
         {
            playerGraphics.Score += this.PlayerGraphics_Score;
         } // End of foreach loop.

         foreach (CPlayEvaluatorBase playEvaluators in this.PlayEvaluators)
         {
            playEvaluators.Shoot += this.PlayEvaluator_Shoot;
         } // End of foreach loop.
      }
      else
      {
         // Unhooking is skipped when the events were never hooked, so a second call does nothing.
         if (this.EventsRigged == true)
         {
            foreach (CPlayerGraphicsBase playerGraphics in this.PlayerGraphics)
            {
               playerGraphics.Score -= this.PlayerGraphics_Score;
            } // End of foreach loop.

            foreach (CPlayEvaluatorBase playEvaluators in this.PlayEvaluators)
            {
               playEvaluators.Shoot -= this.PlayEvaluator_Shoot;
            } // End of foreach loop.
         } // End of if statement.
      } // End of else.

      base.RigEvents(add);
   } // End of RigEvent.

   public override void Update(GameTime gameTime)
   {
      this.SportsEeg.Update(gameTime);

      base.Update(gameTime);
   } // End of Update.

   protected override void UpdateNormalSystems(GameTime gameTime)
   {
      foreach (CPlayerGraphicsBase playerGraphics in this.PlayerGraphics)
      {
         playerGraphics.Update(gameTime);
      } // End of foreach loop.

      foreach (CPlayEvaluatorBase playEvaluators in this.PlayEvaluators)
      {
         playEvaluators.Update(gameTime);
      } // End of foreach loop.

      // Only the player's graphic glows, driven by the headset signal.
      this.PlayerGraphics[0].SetGlow(this.SportsEeg.GlowOpacity);

      base.UpdateNormalSystems(gameTime);
   } // End of UpdateNormalSystems.

   protected override bool CheckIntroDone()
   {
      // Play cannot start until the headset processing has warmed up, even once the base intro is
      // done.
      return base.CheckIntroDone() &&
             this.SportsEeg.WarmedUp;
   } // End of CheckIntroDone.

   protected override void StartPlaying()
   {
      base.StartPlaying();

      foreach (CPlayEvaluatorBase playEvaluators in this.PlayEvaluators)
      {
         playEvaluators.Shooting = true;
      } // End of foreach loop.
   } // End of StartPlaying.

   protected override void StopPlaying()
   {
      base.StopPlaying();

      foreach (CPlayEvaluatorBase playEvaluators in this.PlayEvaluators)
      {
         playEvaluators.Shooting = false;
      } // End of foreach loop.
   } // End of StopPlaying.

   protected override bool CheckFinalAnimationComplete()
   {
      bool result = false;

      foreach (CPlayerGraphicsBase playerGraphics in this.PlayerGraphics)
      {
         // The final animation waits until no player is still mid-shot.
         result = result || playerGraphics.AnimatingShot;
      } // End of foreach loop.

      return !result && base.CheckFinalAnimationComplete();
   } // End of CheckFinalAnimationComplete.

   protected override void GetOutroUi(out string text, out Color color)
   {
      // 0 means the player won, 1 the computer; any other value is treated as a tie.
      int winPlayer = this.ScoreBoard.GetWinner();

      switch (winPlayer)
      {
         case 0:
            text = NeuroSportConstants.Player1WinText;
            color = Color.LimeGreen;
            break;

         case 1:
            text = NeuroSportConstants.Player2WinText;
            color = Color.Red;
            break;

         default:
            text = NeuroSportConstants.TieText;
            color = Color.Yellow;
            break;
      } // End of switch statement.
   } // End of GetOutroUi.

   protected override void StartOutro()
   {
      base.StartOutro();

      this.SportsEeg.SetState(CSportsEeg.TState.Outro);
   } // End of StartOutro.

   protected override void SaveData()
   {
      this.SportsEeg.SaveSession(this.PlayerSettings);

      // If the player won the game then increase the AI difficulty level.
      if (this.ScoreBoard.GetWinner() == 0)
      {
         this.PlayerSettings.AiDifficultyIndex = Math.Min(this.PlayerSettings.AiDifficultyIndex + 1, NeuroSportConstants.AiDifficultyLevels.Length - 1);
      }
      else if (this.PlayerSettings.AiDifficultyIndex > 0)
      {
         this.PlayerSettings.AiDifficultyIndex--;
      } // End of else if statement.

      base.SaveData();
   } // End of SaveData.

   private void PlayEvaluator_Shoot(CPlayEvaluatorBase sender, bool succeed, double pointPercent)
   {
      int index = this.PlayEvaluators.IndexOf(sender);

      CPlayerGraphicsBase pg = this.PlayerGraphics[index];

      // A shot that arrives while this side is still animating is dropped, so its point percent is
      // not kept either.
      if (pg.AnimatingShot == true)
      {
         return;
      } // End of if statement.

      pg.Shoot(succeed);

      // Only the player's percent is kept; it is read later when the scored animation ends.
      if (index == 0)
      {
         this.PlayerPointPercent = pointPercent;
      } // End of if statement.
   } // End of PlayEvaluator_Shoot.

   private void PlayerGraphics_Score(CPlayerGraphicsBase sender, Vector2 location)
   {
      int index = this.PlayerGraphics.IndexOf(sender);

      this.ScoreBoard.AddScore(index);

      if (index == 0)
      {
         // Points scale the stored percent by the maximum for the current headset difficulty, so
         // 0.5 with a maximum of 200 gives 100.
         double points =
            this.PlayerPointPercent * NeuroSportConstants.EegPointMax[this.SportsEeg.Evaluator.DifficultyAdjuster.DifficultyIndex];

         // 0.60 gives whole 60 and star index 2; a percent of 1.0 gives index 4, so EegStarScale
         // needs five entries for that case.
         int whole = (int)(this.PlayerPointPercent * 100);
         int starIndex = whole / 25;

         double starScale = NeuroSportConstants.EegStarScale[starIndex];

         this.PointKeeper.AddPoints((int)points, starScale, location);
      } // End of if statement.
   } // End of PlayerGraphics_Score.

   protected override void Pause()
   {
      base.Pause();

      this.SportsEeg.SetState(CSportsEeg.TState.Paused);
   } // End of Pause.

   protected override void Resume()
   {
      base.Resume();

      this.SportsEeg.SetState(CSportsEeg.TState.Normal);
   } // End of Resume.

   protected override void Restart(string text)
   {
      base.Restart(text);

      // The score board resets before the headset reset, which reloads the saved difficulty rather
      // than the in-game one.
      this.ScoreBoard.Reset();

      CGameData gameData = this.PlayerSettings.GetGameData(this.PlayerSettings.SelectedGameType);

      this.SportsEeg.Reset(gameData.DifficultyIndex);

      foreach (CPlayEvaluatorBase playEvaluators in this.PlayEvaluators)
      {
         playEvaluators.Reset();
      } // End of foreach loop.

      foreach (CPlayerGraphicsBase playGraphics in this.PlayerGraphics)
      {
         playGraphics.Reset();
      } // End of foreach loop.

      this.SportsEeg.SetState(CSportsEeg.TState.Normal);
   } // End of Restart.
} // End of NeuroSport class.
} // End of namespace.
