/*
 * Holds shared front-end values: link strings for the website, store pages, license and a headset
 * listing, plus layout positions, the slider's mute thresholds, repeat timings, small button size
 * and the upgrade advert text.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class Constants
    {
        public const string WebsiteUrl = "http://www.vendor.example";
        public const string StoreUrl = "https://play.google.com/store/apps/details?id=com.LorveMex.ZenFootballFree";
        public const string UpgradeStoreUrl = "https://play.google.com/store/apps/details?id=com.LorveMex.ZenFootball";
        public const string EulaUrl = "http://www.vendor.example/eula";
        public const string MindWaveUrl = "http://www.amazon.com/MindWave-Mobile-with-MyndPlay/dp/B00AJS5OC2/ref=sr_1_1?s=electronics&ie=UTF8&qid=1375913274&sr=1-1&keywords=neurosky+mindwave+mobile";
        public static readonly Vector2 UpDownTextMargin = new Vector2( 10, 0 );
        /// <summary>
        /// CMuteSlider raises the ball to at least this value when its button unmutes below
        /// MuteThreshold. Keep it above that threshold, or the raised ball would still count as
        /// muted on its next move.
        /// </summary>
        public const float UnMutePercent = 0.2f;
        public const float MuteThreshold = 0.01f;
        /// <summary>
        /// Both delays are 500 ms, so the first repeat waits as long as each later one.
        /// </summary>
        public const int UpDownFirstRepeatMs = 500;
        public const int UpDownRepeatMs = 500;
        public const int SmallButtonWidth = 100;
        public const int SmallButtonHeight = 100;
        public static readonly Vector2 AdPosition = new Vector2( 75, 150 );
        /// <summary>
        /// X 512 is the middle of the 1024-wide layout that EulaConstants computes its width from.
        /// </summary>
        public static readonly Vector2 AdUpgradeCenter = new Vector2( 512, 700 );
        public static readonly Vector2 GuestTitleCenter = new Vector2( 850, 75 );
        /// <summary>
        /// Two paragraphs are split by a blank line (\n\n), and there are no other line breaks.
        /// </summary>
        public const string AdText =
             "Please consider upgrading to MindZone Football which requires the MindWave Mobile headset made by NeuroSky to analyze your brainwave activity. Once you upgrade, the Open Awareness game will become available. Additionally, you will be able to play sets of three and five games. With the MindWave Mobile headset, you win at MindZone Football when you are in the Open Awareness zone, maintaining a positive alert and attentive state. The more successful you are at maintaining this mental state, the more the brain on the game screen will glow and the higher your score will be. Your ability to increase your attention, as measured by MindZone Football's EEG feedback, will be graphed.\n\nPlease visit our website to learn more about this app and to explore our other products. We appreciate your questions and feedback. You can contact us via email on our website www.vendor.example. Thank you for your support!";
    }
}
