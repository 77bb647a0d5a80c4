/*
 * Draws a line graph of a sequence of values with labelled horizontal grid lines, or a centred
 * message when there are fewer than two values. The constructor picks the smallest y-axis label
 * value that covers the data maximum, spaces that many labels evenly from the origin row up to the
 * top margin, and hands the range and plot corners to a CGraphLine that receives every value in
 * order. Only the drawables for the chosen branch are created, so SetVisible and Dispose must cope
 * with null members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.EegCore;
using SolviZa.LemonCore.Eeg;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CGraph
        : IDisposable
    {
        List<CImageTextDrawable> YLabels = null;

        List<CLineDrawable> YLines = null;

        CGraphLine DataLine = null;

        CImageTextDrawable NoDataMessage = null;

        public CGraph(IScenarioSystems scenarioSystems, Vector2 topLeft,
            int zBase, float width, float height, IEnumerable<double> values, bool dailyGraph)
        {
            Vector2 size = new Vector2(width, height);

            // Fewer than two points cannot form a line, so only the daily or lifetime message is
            // shown and every other member stays null.
            if (values.Count() < 2)
            {
                Vector2 nodataCenter = CDrawableSpriteBase.GetRelativePosition(
                    topLeft, TImageAlignment.TopLeft, size, TImageAlignment.Center);

                nodataCenter += GraphConstants.NoDataMessageOffset;

                string messageText;

                if (dailyGraph)
                {
                    messageText = GraphConstants.DailyNoDataMessage;
                }
                else
                {
                    messageText = GraphConstants.LifetimeNoDataMessage;
                }

                this.NoDataMessage = new CImageTextDrawable(scenarioSystems, zBase,
                    nodataCenter, Fonts.Large, messageText);

                this.NoDataMessage.Alignment = TImageAlignment.Center;
                this.NoDataMessage.Tint = Color.Black;

                return;
            }

            // Starting at 0 means an all-negative or all-zero series still uses the lowest label
            // range.
            double actualMax = 0;

            foreach (double value in values)
            {
                if (value > actualMax)
                {
                    actualMax = value;
                }
            }

            int maxLabelIndex = 0;
            // The search starts at index 1, so at least two labels are always drawn. Example: if
            // actualMax is above YLabelValues[2] but not above YLabelValues[3], maxLabelIndex
            // becomes 3 and labels 0 to 3 are shown.
            for (int i = 1; i < GraphConstants.YLabelValues.Length; i++)
            {
                if (GraphConstants.YLabelValues[i] >= actualMax)
                {
                    maxLabelIndex = i;
                    break;
                }
            }

            // No label value reached the data maximum, so the full label set is used and the
            // line's range tops out at the last label value.
            if (maxLabelIndex == 0)
            {
                maxLabelIndex = GraphConstants.YLabelValues.Length - 1;
            }

            int labelCount = maxLabelIndex + 1;
            this.YLabels = new List<CImageTextDrawable>(labelCount);
            this.YLines = new List<CLineDrawable>(labelCount);

            // Vertical space between the origin row and the top margin, shared evenly among the
            // label steps.
            float graphHeight = height - GraphConstants.OriginOffset.Y - GraphConstants.TopMargin;

            for (int i = 0; i < labelCount; i++)
            {
                // Label 0 sits at graphHeight + TopMargin, which is the origin row, and label
                // maxLabelIndex sits at TopMargin. Example: with maxLabelIndex 4, label 2 sits
                // halfway up.
                float localHeight = graphHeight * (maxLabelIndex - i) / maxLabelIndex + GraphConstants.TopMargin;
                Vector2 labelHead = topLeft + new Vector2(GraphConstants.OriginOffset.X, localHeight);
                Vector2 labelPosition = labelHead + GraphConstants.LabelOffset;

                CImageTextDrawable yLabel = new CImageTextDrawable(scenarioSystems, zBase,
                    labelPosition, Fonts.Small, GraphConstants.YLabelTexts[i]);

                yLabel.Alignment = TImageAlignment.MiddleRight;
                yLabel.Tint = Color.Black;

                this.YLabels.Add(yLabel);

                // No grid line is drawn for label 0 because it lies on the origin row.
                if (i > 0)
                {
                    CLineDrawable yLine = new CLineDrawable(scenarioSystems, zBase);
                    yLine.Color = Color.Black;
                    yLine.Head = labelHead + GraphConstants.YLineOffset;
                    yLine.Tail = topLeft + new Vector2(width, localHeight);
                    yLine.Width = GraphConstants.YLineWidth;

                    this.YLines.Add(yLine);
                }
            }

            Vector2 dataCenter = CDrawableSpriteBase.GetRelativePosition(
                topLeft, TImageAlignment.TopLeft, size, TImageAlignment.Center);

            Vector2 graphOrigin = new Vector2(
                GraphConstants.OriginOffset.X, height - GraphConstants.OriginOffset.Y);

            Vector2 graphMax = new Vector2(width - GraphConstants.RightMargin, GraphConstants.TopMargin);

            // CGraphLine takes its origin and maximum corners as offsets from dataCenter, not as
            // screen positions.
            graphOrigin = topLeft + graphOrigin - dataCenter;
            graphMax = topLeft + graphMax - dataCenter;

            // The y range runs from 0 to the chosen label value, so the line's scale matches the
            // grid lines. The capacity is the number of values.
            this.DataLine = new CGraphLine(scenarioSystems, zBase + 1,
                0.0, GraphConstants.YLabelValues[maxLabelIndex], dataCenter, graphOrigin,
                graphMax, values.Count(), Color.LightSkyBlue, Textures.GraphDot);

            foreach (double value in values)
            {
                this.DataLine.AddData(value);
            }
        }

        public void Dispose()
        {
            SafeDispose.DisposeList(this.YLabels);
            SafeDispose.DisposeList(this.YLines);

            SafeDispose.Dispose(ref this.DataLine);

            SafeDispose.Dispose(ref this.NoDataMessage);
        }

        /// <summary>
        /// Members from the branch that was not taken are null, so each group is checked before
        /// use.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (this.YLabels != null)
            {
                foreach (CImageTextDrawable label in this.YLabels)
                {
                    label.Visible = visible;
                }
            }

            if (this.YLines != null)
            {
                foreach (CLineDrawable line in this.YLines)
                {
                    line.Visible = visible;
                }
            }

            if (this.DataLine != null)
            {
                this.DataLine.Visible = visible;
            }

            if (this.NoDataMessage != null)
            {
                this.NoDataMessage.Visible = visible;
            }
        }
    }
}
