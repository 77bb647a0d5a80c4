/*
 * Lays out the options screen: difficulty controls, auto-adjust, three reset buttons, music and
 * sound sliders with their buttons, and the labels and confirmation prompts.
 */
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class OptionsConstants
    {
        public static readonly Vector2 ExitCenter = new Vector2( 80, 80 );
        public static readonly Vector2 DifficultyLabelTopLeft = new Vector2( 75, 220 );
        public static readonly Vector2 DifficultyButtonsMiddleLeft = new Vector2( 90, 350 );
        public static readonly Vector2 AutoAdjustCenter = new Vector2( 200, 560 );
        /// <summary>
        /// The reset buttons stack at X 512, 150 apart, and the lowest shares Y 560 with
        /// AutoAdjust.
        /// </summary>
        public static readonly Vector2 ResetRelaxCenter = new Vector2( 512, 260 );
        public static readonly Vector2 ResetCalmCenter = new Vector2( 512, 410 );
        public static readonly Vector2 ResetScoreCenter = new Vector2( 512, 560 );
        public static readonly Vector2 MusicTopCenter = new Vector2( 800, 250 );
        /// <summary>
        /// Offsets like these suit CMuteSlider's bottomCenterOffset, which is added to the bar's
        /// bottom center, placing the button 70 below it. Music's offset also moves it 10 to the
        /// left.
        /// </summary>
        public static readonly Vector2 MusicButtonOffset = new Vector2( -10, 70 );
        public static readonly Vector2 SoundTopCenter = new Vector2( 900, 250 );
        public static readonly Vector2 SoundButtonOffset = new Vector2( 0, 70 );
        public static readonly string DifficulyLabel = "Difficulty Level";
        public static readonly string AutoAdjustLabel = "Auto-Adjust";
        public static readonly string ResetProtocolPrefix = "Reset";
        public static readonly string ResetScoreLabel = "Reset Score";
        /// <summary>
        /// These are composite format strings: {0} must be filled through string.Format, and the
        /// message's \n splits it into two lines.
        /// </summary>
        public static readonly string ResetProtocolTitle = "Reset {0}?";
        public static readonly string ResetProtocolMessage = "Are you sure you want to reset {0}?\nThis will delete ALL data that was recorded for it and cannot be undone.";
        public static readonly string ResetScoreTitle = "Reset Score?";
        public static readonly string ResetScoreMessage = "Are you sure you want to reset your Total Score and High Score?";

    }
}
