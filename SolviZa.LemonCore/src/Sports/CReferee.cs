/*
 * Shows a referee reaction with two animations at the same spot. The miss animation, held on its
 * first frame, also serves as the idle pose, and the score animation shows only while scoring.
 * StartScore and StartMiss begin a reaction, and Update must run each frame to notice when it ends
 * and return to idle. Visible hides both animations while keeping track of which one should show.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports
{
  class CReferee : IDisposable
  {
    CAnimatedDrawable MissAnim;
    CAnimatedDrawable ScoreAnim;

    public bool Visible
    {
      get
      {
        return _Visible;
      }
      set
      {
        _Visible = value;
        // Idle and miss both use the miss animation, so only scoring shows the score animation.
        MissAnim.Visible = value && State != TState.Score;
        ScoreAnim.Visible = value && State == TState.Score;
      }
    }
    private bool _Visible = true;

    enum TState
    {
      Idle,
      Miss,
      Score,
    }

    /// <summary>
    /// Starts as Idle, the enum's first value.
    /// </summary>
    TState State;
    /// <summary>
    /// Needed because the score animation both starts and ends on frame 0; without it, Update would
    /// end the reaction on its first frame.
    /// </summary>
    bool ScorePastFirstFrame = false;

    public CReferee(IScenarioSystems scenarioSystems, int zLayer, Vector2 position)
    {
      MissAnim = new CAnimatedDrawable(scenarioSystems, zLayer, position, SportsTextures.RefereeMiss, false);
      MissAnim.Alignment = TImageAlignment.TopCenter;

      ScoreAnim = new CAnimatedDrawable(scenarioSystems, zLayer, position, SportsTextures.RefereeScore, false);
      ScoreAnim.Alignment = TImageAlignment.TopCenter;
      ScoreAnim.Visible = false;
    }

    public void Dispose()
    {
      SafeDispose.Dispose(ref MissAnim);
      SafeDispose.Dispose(ref ScoreAnim);
    }

    public void Update(GameTime gameTime)
    {
      switch (State)
      {
        case TState.Miss:
          // Go back to idle 
          if (MissAnim.CurrentFrame == MissAnim.FrameCount - 1)
          {
            StartIdle();
          }
          break;

        case TState.Score:

          if (!ScorePastFirstFrame)
          {
            // Animation starts on 0, goes forward, ends on 0.

            // Wait for the first pass
            ScorePastFirstFrame = ScoreAnim.CurrentFrame > 0;
          }
          else if (ScoreAnim.CurrentFrame == 0)
          {
            StartIdle();
          }

          break;

        default:
          throw new Exception("Unexpected Referee state: " + State.ToString());
        case TState.Idle:
          break; // Do nothing.
      }
    }

    public void StartScore()
    {
      // Repeated calls while scoring do not restart the animation.
      if (State == TState.Score)
      {
        // Cool it's already playing.
        return;
      }

      State = TState.Score;
      // Bounce plays forward and then back to frame 0, which Update uses as the end marker.
      ScoreAnim.AnimationStyle = TAnimationStyle.Bounce;
      ScoreAnim.CurrentFrame = 0;
      ScorePastFirstFrame = false;
      ScoreAnim.Visible = Visible;
      MissAnim.Visible = false;
    }

    public void StartMiss()
    {
      if (State == TState.Miss)
      {
        return;
      }

      State = TState.Miss;
      MissAnim.AnimationStyle = TAnimationStyle.ToLastFrame;
      MissAnim.CurrentFrame = 0;
      ScorePastFirstFrame = false;
      MissAnim.Visible = Visible;
      ScoreAnim.Visible = false;
    }

    public void Reset()
    {
      StartIdle();
    }

    private void StartIdle()
    {
      State = TState.Idle;
      // With no animation style and frame 0 set, the miss animation holds still as the idle pose.
      MissAnim.AnimationStyle = TAnimationStyle.None;
      MissAnim.CurrentFrame = 0;
      MissAnim.Visible = Visible;
      ScoreAnim.Visible = false;
    }
  }
}
