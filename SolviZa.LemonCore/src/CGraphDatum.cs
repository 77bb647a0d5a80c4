/*
 * Holds one plotted value as a centered, tinted dot, sized once at construction, plus a line that
 * is only created on the first SetLine call. The line's head tracks the dot through SetPosition,
 * while SetLine moves its tail, so a caller can reposition a point and then link it to another
 * point. Visible reads the dot and writes to both drawables. Dispose releases both.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore
{
    /// <summary>
    /// One graph point: a dot plus an optional line drawn to another point.
    /// </summary>
    internal class CGraphDatum : IDisposable
    {
        /// <summary>
        /// Plotted value, fixed for the datum's life; the screen position is set separately through
        /// SetPosition.
        /// </summary>
        public readonly double YValue;

        /// <summary>
        /// The dot's visibility stands for the datum's; a line made later copies it in SetLine.
        /// </summary>
        public bool Visible
        {
            get { return Dot.Visible; }
            set
            {
                Dot.Visible = value;
                if (Line != null)
                {
                    Line.Visible = value;
                }
            }
        }

        private readonly IScenarioSystems ScenarioSystems;
        private readonly float Scale;
        private readonly Color Color;
        private CTextureDrawable Dot;
        private CLineDrawable Line;

        public CGraphDatum(IScenarioSystems scenarioSystems_, double yVaule_, int zBase, bool startVisible, float scale_, Color color_, CAssetInfo dotTexture)
        {
            ScenarioSystems = scenarioSystems_;
            YValue = yVaule_;
            Scale = scale_;
            Color = color_;

            Dot = new CTextureDrawable(ScenarioSystems, zBase + 1, Vector2.Zero, dotTexture);
            Dot.Alignment = TImageAlignment.Center;
            Dot.Tint = Color;
            Dot.Height *= Scale;
            Dot.Width *= Scale;
            Dot.Visible = startVisible;
        }

        public void Dispose()
        {
            SafeDispose.Dispose(ref Dot);
            SafeDispose.Dispose(ref Line);
        }

        public void SetPosition(Vector2 position)
        {
            Dot.Position = position;

            if (Line != null)
            {
                // Keeps the line's head on the dot, so moving a point drags the start of its line
                // with it.
                Line.Head = position;
            }
        }

        public void SetLine(Vector2 destination)
        {
            if (Line == null)
            {
                // One layer under the dot so the dot draws over its line.
                Line = new CLineDrawable(ScenarioSystems, Dot.ZLayer - 1);
                Line.Visible = Visible;
                Line.Head = Dot.Position;
                Line.Color = Color;
                // Line width follows the scale but never falls below 1; e.g. scale 0.3 gives 0,
                // raised to 1.
                var width = (int) (3*Scale);
                if (width == 0)
                {
                    width = 1;
                }
                Line.Width = width;
            }

            // Runs on every call, so later calls only move the tail of the existing line.
            Line.Tail = destination;
        }
    }
}
