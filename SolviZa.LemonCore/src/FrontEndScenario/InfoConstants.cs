/*
 * Lays out the information screen: an 800 by 400 help text area, an exit button, a row of four
 * link buttons, a version label and the help text itself.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class InfoConstants
    {
        public const int TextWidth = 800;
        public const int TextHeight = 400;

        /// <summary>
        /// (80, 80) matches the exit position in GraphConstants and OptionsConstants, so that
        /// button stays in the same place across screens.
        /// </summary>
        public static readonly Vector2 ExitCenter = new Vector2( 80, 80 );
        /// <summary>
        /// With TextWidth 800 the text spans X 112 to 912, centered on 512, and with TextHeight 400
        /// it spans Y 150 to 550.
        /// </summary>
        public static readonly Vector2 TextTopLeft = new Vector2( 112, 150 );
        /// <summary>
        /// The four link buttons share Y 675 and are spaced 240, 230 and 240 apart.
        /// </summary>
        public static readonly Vector2 EulaCenter = new Vector2( 157, 675 );
        public static readonly Vector2 PrivacyCenter = new Vector2( 397, 675 );
        public static readonly Vector2 RateCenter = new Vector2( 627, 675 );
        public static readonly Vector2 WebsiteCenter = new Vector2( 867, 675 );
        public static readonly Vector2 VersionMiddleRight = new Vector2( 974, 65 );

        /// <summary>
        /// This is static readonly, unlike the const strings here: a const is copied into calling
        /// code at compile time, while a readonly field is read at run time.
        /// </summary>
        public static readonly string PrivacyUrl = "http://www.vendor.example/statement-of-privacy";

        /// <summary>
        /// Six paragraphs are separated by \n\n, with no other line breaks.
        /// </summary>
        public const string HelpText =
            "Welcome to LorveMex's MindZone Attention!\n\nMindZone Attention helps you to develop your ability to focus and sustain your attention. The apps of LorveMex are created to help individuals explore the infinite possibilities of the human mind and to develop their full potential. Tap the red play button to get started. \n\nIn the Attention Game, the goal is to practice awareness and attention by tapping the football whenever it glows as fast as you can. Points are based on how quickly you tap the football. You can pause the game at any time. Your progress is available for viewing on the home screen by tapping the graph button.\n\nPlease consider upgrading to MindZone Football which requires the MindWave Mobile headset made by NeuroSky to analyze your brainwave activity. Once you upgrade, the Open Awareness game will become available. Additionally, you will be able to play sets of three and five games. With the MindWave Mobile headset, you win at MindZone Football when you are in the Open Awareness zone, maintaining a positive alert and attentive state. The more successful you are at maintaining this mental state, the more the brain on the game screen will glow and the higher your score will be. Your ability to increase your attention, as measured by MindZone Football's EEG feedback, will be graphed. To see more clearly the improvements made in your ability to stay focused by practicing this mental state, you can play the Attention Game.\n\nTo modify the game options, tap Setup. From this screen, you can adjust the difficulty level and volume settings of the games. Press Reset to clear all game data.\n\nPlease visit our website, and explore our other games. We appreciate your questions and feedback. You can contact us via email on our website: www.vendor.example. Thank you for your support!";
    }
}
