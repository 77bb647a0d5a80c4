/*
 * Holds the texture descriptors for the shared sports screens, built from RootFolder except the
 * home button, which uses its own path. All lists eleven single entries, and the static
 * constructor appends the five cheerleader animations, giving sixteen.
 */
using System.Collections.Generic;

using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports
{
    class SportsTextures
    {
        /// <summary>
        /// Prefix shared by every texture path below except HomeButton.
        /// </summary>
        private const string RootFolder = @"Graphics\NeuroSports\";

        public static readonly CAssetInfo HudBar = new CAssetInfo(RootFolder + "HudBar");
        public static readonly CAssetInfo PointStar = new CAssetInfo(RootFolder + "PointStar");
        public static readonly CAssetInfo RestartHighlight = new CAssetInfo(RootFolder + "RestartHighlight");
        public static readonly CMultiframeTextureInfo PauseButton = new CMultiframeTextureInfo(RootFolder + "Pause", 2);
        public static readonly CMultiframeTextureInfo PlayButton = new CMultiframeTextureInfo(RootFolder + "Play", 2);
        public static readonly CMultiframeTextureInfo RestartButton = new CMultiframeTextureInfo(RootFolder + "Restart", 2);
        public static readonly CMultiframeTextureInfo HomeButton = new CMultiframeTextureInfo(@"Graphics\Home", 2);
        public static readonly CAssetInfo HighScoreBackground = new CAssetInfo(RootFolder + "HighScoreBackground");
        public static readonly CAssetInfo HighScoreBoard = new CAssetInfo(RootFolder + "HighScore");
        /// <summary>
        /// These are kept out of the All initializer and appended by the static constructor
        /// instead.
        /// </summary>
        public static readonly CAnimatedTextureInfo[] Cheerleaders = new CAnimatedTextureInfo[]
        {
            new CAnimatedTextureInfo(RootFolder + "Cheerleader1", 4, TAnimationStyle.Bounce, 100),
            new CAnimatedTextureInfo(RootFolder + "Cheerleader2", 4, TAnimationStyle.Bounce, 100),
            new CAnimatedTextureInfo(RootFolder + "Cheerleader3", 4, TAnimationStyle.Bounce, 100),
            new CAnimatedTextureInfo(RootFolder + "Cheerleader4", 4, TAnimationStyle.Bounce, 100),
            new CAnimatedTextureInfo(RootFolder + "Cheerleader5", 4, TAnimationStyle.Bounce, 100)
        };
        public static readonly CAnimatedTextureInfo RefereeMiss = new CAnimatedTextureInfo(RootFolder + @"Football\RefereeMiss", 9, TAnimationStyle.None, 130);
        public static readonly CAnimatedTextureInfo RefereeScore = new CAnimatedTextureInfo(RootFolder + @"Football\RefereeScore", 8, TAnimationStyle.None, 100);

        /// <summary>
        /// Declared as IEnumerable but created as a List, so the static constructor can cast it and
        /// add to it.
        /// </summary>
        public static readonly IEnumerable<CAssetInfo> All = new List<CAssetInfo>() 
        {
            SportsTextures.HudBar,
            SportsTextures.PointStar,
            SportsTextures.PauseButton,
            SportsTextures.PlayButton,
            SportsTextures.RestartButton,
            SportsTextures.HomeButton,
            SportsTextures.HighScoreBackground,
            SportsTextures.HighScoreBoard,
            SportsTextures.RefereeMiss,
            SportsTextures.RefereeScore,
            SportsTextures.RestartHighlight
        };
        static SportsTextures()
        {
            ((List<CAssetInfo>)All).AddRange(Cheerleaders);
        }
    }
}
