/*
 * Lays out the end-of-game score board: the title, three score rows offset from the board's top,
 * exit and restart controls, five cheerleader positions, and a timeout of 10 * 1000 = 10000 ms.
 */
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports
{
    internal static class HighScoreConstants
    {
        public const int TimeoutMs = 10 * 1000;

        public static readonly string HighScoreMessage =
            "Congratulations! New High Score!";
        public static readonly string NoScoreMessage =
            "Game Completed.";
        public const string ReturnTitle =
            "New Game";

        public static readonly Vector2 BoardTopCenter = new Vector2( 512, 136 );

        public static readonly Vector2 TitleCenter = new Vector2( 512, 68 );
        /// <summary>
        /// The rows land at Y 281, 406 and 521, below the board top at 136. BoardTopCenter must
        /// stay declared first, because static fields initialize in textual order.
        /// </summary>
        public static readonly Vector2 LatestScoreCenter = BoardTopCenter + new Vector2( 0, 145 );
        public static readonly Vector2 HighScoreCenter = BoardTopCenter + new Vector2( 0, 270 );
        public static readonly Vector2 TotalScoreCenter = BoardTopCenter + new Vector2( 0, 385 );

        public static readonly Vector2 ExitButtonCenter = new Vector2( 100, 700 );
        public static readonly Vector2 RestartTitleCenter = new Vector2( 924, 650 );
        public static readonly Vector2 RestartButtonCenter = new Vector2( 924, 700 );

        /// <summary>
        /// Five positions sit on Y 750, about 125 apart, with the middle one at 512.
        /// </summary>
        public static readonly Vector2[] CheerleaderBottomCenters =
        {
            new Vector2( 262, 750 ),
            new Vector2( 385, 750 ),
            new Vector2( 512, 750 ),
            new Vector2( 637, 750 ),
            new Vector2( 762, 750 ),
        };
    }
}
