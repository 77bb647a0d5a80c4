namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

/// <summary>
/// Runs the idle ball waiting to be kicked and every ball in flight, and raises point changes when
/// a kick lands or a miss happens.
/// </summary>
internal class CFootballManager: IDisposable
{
   private IScenarioSystems ScenarioSystems;
   private readonly int ForegroundZ, BackgroundZ; // Layers a kicked ball flies on and fades behind the goal on.
   private CFootballIdle Idle; // What keeps the ball still when nothing is happening.
   private List<CFootballKick> KickedBalls = new List<CFootballKick>(); // What happens after the ball is kicked based on whether it's good or bad.

   private bool _ShowIdle = true;
   /// <summary>
   /// Raised with -25 on a miss and with the kick's points once its flight completes.
   /// </summary>
   public CFootballManager.Event PointChange;

   public bool KickEnabled
   {
      get { return this.Idle.KickEnabled; }
      set { this.Idle.KickEnabled = value; }
   } // End of KickEnabled.

   public int DifficultyIndex
   {
      get { return this.Idle.DifficultyIndex; }
   } // End of DifficultyIndex.

   public Vector2 IdlePosition
   {
      get { return this.Idle.Position; }
   } // End of IdlePosition.

   public bool ShowIdle
   {
      get { return this._ShowIdle; }

      set
      {
         this._ShowIdle = value;

         // Hiding hides the idle ball at once, but showing again does not make it visible;
         // Kick_Complete does that.
         if (this.ShowIdle == false)
         {
            this.Idle.SetVisible(false);
         } // End of if statement.
      } // End of set.
   } // End of ShowIdle.

   public CFootballManager(IScenarioSystems scenarioSystems_,
                           CTouchManager touchManager,
                           CSoundSystem soundSystem,
                           int foregroundZ,
                           int backgroundZ,
                           CGameData gameData)
   {
      // Save passed in variables.
      this.ScenarioSystems = scenarioSystems_;
      this.ForegroundZ = foregroundZ;
      this.BackgroundZ = backgroundZ;

      this.Idle = new CFootballIdle(this.ScenarioSystems, touchManager, soundSystem, foregroundZ, gameData);
      this.Idle.Kicked += this.Idle_Kicked;
      this.Idle.Missed += this.Idle_Missed;
   } // End of constructor.

   public void Dispose()
   {
      SafeDispose.Dispose(ref this.Idle);
      SafeDispose.DisposeList(this.KickedBalls);
   } // End of Dispose.

   public void Update(GameTime gameTime)
   {
      if (this.ShowIdle == true)
      {
         this.Idle.Update(gameTime);
      } // End of if statement.

      // Dead kicks are gathered first because removing from KickedBalls inside the foreach would
      // throw.
      List<CFootballKick> deadKicks = new List<CFootballKick>();

      foreach (CFootballKick kick in this.KickedBalls)
      {
         kick.Update(gameTime);

         if (kick.Dead == true)
         {
            deadKicks.Add(kick);
         } // End of if statement.
      } // End of foreach loop.

      foreach (CFootballKick deadKick in deadKicks)
      {
         // Unhooked before disposal so a finished kick holds no reference back to this manager.
         deadKick.Complete -= this.Kick_Complete;

         deadKick.Dispose();
         this.KickedBalls.Remove(deadKick);
      } // End of foreach loop.
   } // End of Update.

   public void Restart(int difficultyIndex)
   {
      // Balls still flying are disposed without unhooking Complete or raising points.
      SafeDispose.DisposeList(this.KickedBalls);

      this.Idle.Reset(difficultyIndex);
      this.ShowIdle = true;
   } // End of Restart.

   public bool CheckAnimationsComplete()
   {
      foreach (CFootballKick kick in this.KickedBalls)
      {
         // Only flying balls block completion; landed balls still waiting to be removed do not.
         if (kick.Flying == true)
         {
            return false;
         } // End of if statement.
      } // End of foreach loop.

      return true;
   } // End of CheckAnimationsComplete.

   public float GetAverageReactionMs()
   {
      return this.Idle.GetAverageReactionMs();
   } // End of GetAverageReactionMs.

   private void Idle_Kicked(CFootballIdle sender, Vector2 position, int points)
   {
      // Get ready for the next round.
      this.Idle.ChangeSpeed(points > 0);
      // The idle ball stays hidden until the kick animation completes, then reappears in
      // Kick_Complete.
      this.Idle.SetVisible(false);

      CFootballKick footballKick = new CFootballKick(
         this.ScenarioSystems, this.ForegroundZ, this.BackgroundZ, position, points);

      footballKick.Complete += this.Kick_Complete;
      this.KickedBalls.Add(footballKick);
   } // End of Idle_Kicked.

   private void Idle_Missed(CFootballIdle missed)
   {
      // Call the point change event.
      if (this.PointChange != null)
      {
         // A miss costs a fixed 25 points, reported at the idle ball's position.
         this.PointChange(this, this.Idle.Position, Constants.MissPoints);
      } // End of if statement.
   } // End of Idle_Missed.

   private void Kick_Complete(CFootballKick sender, Vector2 position, int points)
   {
      this.Idle.SetVisible(true);

      // Call the point change event.
      if (this.PointChange != null)
      {
         this.PointChange(this, position, points);
      } // End of if statement.
   } // End of Kick_Complete.

   public delegate void Event(CFootballManager sender, Vector2 position, int points);
} // End of CFootballManager class.
} // End of namespace.
