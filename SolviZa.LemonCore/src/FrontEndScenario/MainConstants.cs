/*
 * Positions the main menu's buttons, status and score displays and game-count choices, and holds
 * the messages shown when play cannot start.
 */
using SolviZa.LemonCore;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class MainConstants
    {
        public static readonly Vector2 ProtocolCenter1 = new Vector2( 318, 200 );
        public static readonly Vector2 ProtocolCenter2 = new Vector2( 706, 200 );
        /// <summary>
        /// The row at Y 500 is symmetric, with connection and graph 182 either side of play at 512.
        /// </summary>
        public static readonly Vector2 ConnectionButtonCenter = new Vector2( 330, 500 );
        public static readonly Vector2 PlayCenter = new Vector2( 512, 500 );
        public static readonly Vector2 GraphCenter = new Vector2( 694, 500 );
        public static readonly Vector2 ConnectionStatusCenter = new Vector2( 512, 410 );
        public static readonly Vector2 ScoreBoxCenter = new Vector2( 512, 650 );
        /// <summary>
        /// Total score and high score sit 110 either side of the score box center, 20 below it.
        /// </summary>
        public static readonly Vector2 TotalScoreCenter = new Vector2( 402, 670 );
        public static readonly Vector2 HighScoreScenter = new Vector2( 622, 670 );
        public static readonly Vector2 SetupCenter = new Vector2( 150, 575 );
        /// <summary>
        /// Music and sound straddle Setup's X 150 at 95 and 205, and exit and info do the same
        /// around Guest at 874.
        /// </summary>
        public static readonly Vector2 MusicCenter = new Vector2( 95, 675 );
        public static readonly Vector2 SoundCenter = new Vector2( 205, 675 );
        public static readonly Vector2 GuestCenter = new Vector2( 874, 575 );
        public static readonly Vector2 ExitCenter = new Vector2( 819, 675 );
        public static readonly Vector2 InfoCenter = new Vector2( 929, 675 );
        public static readonly Vector2 UpgradeCenter = new Vector2( 135, 75 );

        /// <summary>
        /// This array runs parallel to GameTexts: index i places GameTexts[i] at this center, so "3
        /// Games" goes at (512, 325). The centers are 212 apart.
        /// </summary>
        public static readonly Vector2[] GameCenters =
        {
            new Vector2( 300, 325 ),
            new Vector2( 512, 325 ),
            new Vector2( 724, 325 ),
        };
        public static readonly string[] GameTexts =
        {
            "1 Game",
            "3 Games",
            "5 Games",
        };

        public static readonly string NoDeviceTitle = "Device not connected.";
        public static readonly string NoDeviceMessage = "Your EEG device must be connected before you can play.";

        public static readonly string NoAssessmentTitle = "Daily Assessment Required.";
        /// <summary>
        /// The string ends with a space, so text appended to it reads on from "for".
        /// </summary>
        public static readonly string NoAssessmentMessagePrefix = "Would you like to run today's assessment for ";
    }
}
