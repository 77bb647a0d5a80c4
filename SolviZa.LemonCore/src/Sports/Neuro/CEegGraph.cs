/*
 * Draws a backing sprite and a line graph of the EEG evaluator's raw score. Update does nothing
 * before warm-up. After that it accumulates a time-weighted score and adds one averaged point each
 * time GraphDataRateMs has elapsed. SetScaleAndPosition moves the sprite and resizes it about its
 * centre, and moves the line with it.
 */
using System;
using SolviZa.LemonCore.Eeg;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace SolviZa.LemonCore.Sports.Neuro
{
    internal class CEegGraph : IDisposable
    {
        public bool Visible
        {
            // Reads only the sprite, while the setter applies the value to both the sprite and the
            // line.
            get { return BackingSprite.Visible; }
            set
            {
                BackingSprite.Visible = value;
                Line.Visible = value;
            }
        }

        private readonly CEegEvaluator Evaluator;

        private CTextureDrawable BackingSprite;

        private CGraphLine Line;
        /// <summary>
        /// Sum of score times elapsed milliseconds since the last graph point.
        /// </summary>
        private double ScoreTotal;
        private TimeSpan TimeSinceLastGraphData;

        public CEegGraph(IScenarioSystems scenarioSystems, CEegEvaluator evaluator_, int zBase)
        {
            Evaluator = evaluator_;

            BackingSprite = new CTextureDrawable(scenarioSystems, zBase, Vector2.Zero, NeuroTextures.GraphBacking);
            BackingSprite.Alignment = TImageAlignment.Center;

            // The line is drawn one z step above the backing and is anchored at the sprite's
            // position.
            Line = new CGraphLine(scenarioSystems, zBase + 1, 0, 1, BackingSprite.Position, NeuroSportConstants.GraphBottomLeft,
                NeuroSportConstants.GraphTopRight, NeuroSportConstants.GraphDataWindowPoints, NeuroSportConstants.GraphDatumTint, NeuroTextures.GraphDot);
        }

        public void Dispose()
        {
            SafeDispose.Dispose(ref BackingSprite);
            SafeDispose.Dispose(ref Line);
        }

        public void Update(GameTime gameTime)
        {
            if (!Evaluator.WarmedUp)
            {
                return;
            }

            TimeSinceLastGraphData += gameTime.ElapsedGameTime;
            // Time-weighting keeps uneven frames fair: 0.5 for 100 ms then 1.0 for 100 ms totals
            // 150, and 150 / 200 gives a point of 0.75.
            ScoreTotal += Evaluator.RawScore*gameTime.ElapsedGameTime.TotalMilliseconds;
            if (TimeSinceLastGraphData.TotalMilliseconds >= NeuroSportConstants.GraphDataRateMs)
            {
                // Calculate average
                var howGood = ScoreTotal/TimeSinceLastGraphData.TotalMilliseconds;

                // Add to graph list
                Line.AddData(howGood);

                // Clear for next time
                ScoreTotal = 0;
                // Time past the threshold is not carried over to the next point.
                TimeSinceLastGraphData = TimeSpan.Zero;
            }
        }

        public void Clear()
        {
            Line.Clear();
            TimeSinceLastGraphData = TimeSpan.Zero;
            ScoreTotal = 0;
        }

        private double Lerp(double start, double end, double percent)
        {
            // Example: start 2, end 6, percent 0.25 gives 3.
            return (end - start)*percent + start;
        }

        public void SetScaleAndPosition(Vector2 newCenter, float scale)
        {
            BackingSprite.Position = newCenter;
            // Scaling starts from the size ResetScale restores, so repeated calls do not compound
            // the scale.
            BackingSprite.ResetScale();
            BackingSprite.Width *= scale;
            BackingSprite.Height *= scale;

            Line.SetScaleAndPosition(BackingSprite.Position, scale);
        }
    }
}
