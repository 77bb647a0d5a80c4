/*
 * Sets the progress graph layout: axis origin, margins, empty-data messages, label and line
 * offsets, screen buttons, and the y-axis labels with the values they mark.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class GraphConstants
    {
        public static readonly Vector2 OriginOffset = new Vector2( 140, 25 );
        public const int TopMargin = 20;
        public const int RightMargin = 10;
        public static readonly Vector2 NoDataMessageOffset = new Vector2( 70, 0 );
        public static readonly string DailyNoDataMessage = "Not enough data recorded today.";
        public static readonly string LifetimeNoDataMessage = "Not enough data recorded to graph.";
        public static readonly Vector2 LabelOffset = new Vector2( -5, 0 );
        public static readonly Vector2 YLineOffset = new Vector2( 5, 0 );
        public const int YLineWidth = 2;
        public static readonly Vector2 ExitCenter = new Vector2( 80, 80 );
        public static readonly Vector2 BackingTopCenter = new Vector2( 512, 190 );
        public static readonly Vector2 ProtocolCenter = new Vector2( 512, 150 );
        public static readonly Vector2 TotalGamesMiddleRight = new Vector2( 975, 150 );
        /// <summary>
        /// X 256 and 768 sit a quarter and three quarters of the way across a 1024-wide layout.
        /// </summary>
        public static readonly Vector2 DailyButtonCenter = new Vector2( 256, 680 );
        public static readonly Vector2 LifetimeButtonCenter = new Vector2( 768, 680 );

        public static readonly string DailyButtonText = "Today";
        public static readonly string LifetimeButtonText= "All Sessions";

        /// <summary>
        /// This array runs parallel to YLabelValues: index i names the level at YLabelValues[i], so
        /// both arrays must keep the same length and order.
        /// </summary>
        public static readonly string[] YLabelTexts = new string[]
        {
            "Baseline",
            "Positive",
            "Good",
            "Very Good",
            "Great",
            "Outstanding",
        };

        /// <summary>
        /// Six evenly spaced marks run from 0.00 to 1.00 in steps of 0.20, so index 3 puts "Very
        /// Good" at 0.60.
        /// </summary>
        public static readonly double[] YLabelValues = new double[]
        {
            0.00,
            0.20,
            0.40,
            0.60,
            0.80,
            1.00,
        };
    }
}
