/*
 * Turns an EEG evaluator's per-frame score into a brain color level and a glow flag for display.
 * Update must run each frame. Full scores held for long enough climb through the four success
 * colors, and zero scores held for long enough step back down. Any EEG error shows the error color
 * until it clears.
 */
using System;
using SolviZa.EegCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Eeg
{
  class CEegBrain
  {
    private static readonly Color[] SuccessColors = 
    { 
      Color.Violet, 
      Color.Green,
      Color.Orange, 
      Color.Yellow
    };

    private static readonly Color ErrorColor = Color.Red;

    public Color BrainColor { get { return _BrainColor; } }
    private Color _BrainColor = SuccessColors[0];

    private const int ColorChangeMs = 2000;
    public readonly CEegEvaluator EegEvaluator;

    /// <summary>
    /// Time held at a full or a zero score; a partial score resets both.
    /// </summary>
    private int SuccessTimeMs = 0;
    private int FailTimeMs = 0;
    private int ColorIndex = 0;

    private bool _BrainGlowing = false;
    public bool BrainGlowing { get { return _BrainGlowing; } }

    public int BrainColorIndex
    {
      get
      {
        // Returns -1 while the error color is shown, otherwise the level from 0 to 3.
        if (BrainColor == ErrorColor)
        {
          return -1;
        }

        return ColorIndex;
      }
    }

    public TSimpleEegError EegError
    {
      get { return EegEvaluator.EegError; }
    }

    public CEegBrain(CEegEvaluator eegEvaluator_)
    {
      EegEvaluator = eegEvaluator_;
    }

    public void Reset()
    {
      SuccessTimeMs = 0;
      FailTimeMs = 0;
      ColorIndex = 0;
      _BrainColor = SuccessColors[ColorIndex];
      _BrainGlowing = false;
    }

    public void Update(GameTime gameTime)
    {
      _BrainGlowing = false;

      if (EegEvaluator.AnyEegError)
      {
        _BrainColor = ErrorColor;
        SuccessTimeMs = 0;
        FailTimeMs = 0;
        return; // Don't do anything else
      }

      // Before warm-up the current level is shown and the timers are left as they are.
      if (!EegEvaluator.WarmedUp)
      {
        _BrainColor = SuccessColors[ColorIndex];
        return; // Don't do anything else
      }

      // Examine score
      if (EegEvaluator.GradedScore == 1.0)
      {
        _BrainGlowing = true;
        // Frame time is cut to whole milliseconds: at 60 frames per second each frame adds 16, so
        // a level change needs 125 frames rather than 120.
        SuccessTimeMs += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
        FailTimeMs = 0;
      }
      else if (EegEvaluator.GradedScore == 0.0)
      {
        SuccessTimeMs = 0;
        FailTimeMs += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
      }
      else
      {
        SuccessTimeMs = 0;
        FailTimeMs = 0;
      }

      // Color change?
      if (SuccessTimeMs >= ColorChangeMs)
      {
        // One step per 2000 ms, capped at the last color; the timer restarts, so the next step
        // needs another full 2000 ms.
        ColorIndex = Math.Min(ColorIndex + 1, SuccessColors.Length - 1);
        SuccessTimeMs = 0;
      }
      else if (FailTimeMs >= ColorChangeMs)
      {
        ColorIndex = Math.Max(ColorIndex - 1, 0);
        FailTimeMs = 0;
      }

      // Figure out desired brain color.
      _BrainColor = SuccessColors[ColorIndex];
    }
  }
}
