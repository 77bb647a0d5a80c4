/*
 * Wraps an EEG system with a score calculator and a difficulty adjuster, both ticked through
 * Update. Until the system reports warmed up, only the error state is refreshed. On the first
 * warmed-up frame the calculator and the adjustment tallies are reset, so scoring starts fresh.
 * While any EEG error is present, nothing is ticked. GradedScore expresses the last raw score as a
 * fraction of the adjuster's passing score, capped at 1.
 */
using System;
using SolviZa.EegCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Eeg
{
    internal class CEegEvaluator
    {
        private readonly CEegSystem EegSystem;
        private readonly CEegScoreCalculator Calculator;

        public bool WarmedUp
        {
            get { return _WarmedUp; }
        }
        private bool _WarmedUp;

        public CEegDifficultyAdjuster DifficultyAdjuster
        {
            get { return _DifficultyAdjuster; }
        }
        private CEegDifficultyAdjuster _DifficultyAdjuster;

        public TSimpleEegError EegError
        {
            get { return _EegError; }
        }
        private TSimpleEegError _EegError;
        public bool AnyEegError { get { return EegError != TSimpleEegError.None; } }

        public double RawScore
        {
            get { return Calculator.LastFrameScore; }
        }

        public double GradedScore
        {
            // Example: raw 0.3 with passing 0.6 gives 0.5, and raw 0.9 gives 1; there is no lower
            // clamp.
            get { return Math.Min(1, RawScore/ DifficultyAdjuster.PassingScore); }
        }

        public CEegEvaluator(CEegSystem eegSystem_, CPlayerSettings playerSettings, bool autoAdjustmentEnabled, int difficultyLevel)
        {
            EegSystem = eegSystem_;

            Calculator = new CEegScoreCalculator(EegSystem, playerSettings, false);

            // Need a new difficulty adjuster every time
            _DifficultyAdjuster = new CEegDifficultyAdjuster(autoAdjustmentEnabled, 20000, difficultyLevel, 0.1, 3000, 3000);
        }

        public void Update(GameTime gameTime)
        {

            if (!EegSystem.WarmedUp)
            {
                // Clearing the flag here means the next warm-up resets the tallies again.
                _WarmedUp = false;
                _EegError = SimpleEegErrorSystem.GetSystemError(EegSystem);
                return;
            }

            // Clear our stat tallies so they start 'new' for this game
            if (!WarmedUp)
            {
                _WarmedUp = true;
                Calculator.Reset();
                DifficultyAdjuster.ResetAdjustmentTallies();
            }

            // The error is re-read after warm-up, so a warmed-up system with an error still skips
            // ticking below.
            _EegError = SimpleEegErrorSystem.GetSystemError(EegSystem);
            if (AnyEegError)
            {
                return;
            }

            // Tick it all
            Calculator.Update(gameTime);
            DifficultyAdjuster.Update(gameTime, Calculator.LastFrameScore);
        }

        /// <summary>
        /// Clears the calculator and sets a new difficulty, but leaves the adjuster's tallies and
        /// the warm-up flag untouched.
        /// </summary>
        public void Reset(int difficultyIndex)
        {
            Calculator.Reset();
            DifficultyAdjuster.DifficultyIndex = difficultyIndex;
        }
    }
}
