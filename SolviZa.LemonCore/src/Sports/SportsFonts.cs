/*
 * Holds the font asset descriptors for the sports screens, with All gathering them so they can be
 * handled as one group. All has seven entries, and two pairs of them name the same font path:
 * HighScoreTitle and OutroText, and HighScoreReset and Difficulty.
 */
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports
{
    class SportsFonts
    {
        public static readonly CAssetInfo PointStar = new CAssetInfo(@"Fonts\ComicSans35Stroke1");
        public static readonly CAssetInfo PointTotal = new CAssetInfo(@"Fonts\ComicSans40Stroke1");

        public static readonly CAssetInfo HighScoreTitle = new CAssetInfo(@"Fonts\ComicSans45Stroke3");
        public static readonly CAssetInfo HighScorePoints = new CAssetInfo(@"Fonts\Arial36");
        public static readonly CAssetInfo HighScoreReset = new CAssetInfo(@"Fonts\ComicSans20");

        public static readonly CAssetInfo OutroText = new CAssetInfo(@"Fonts\ComicSans45Stroke3");

        public static readonly CAssetInfo Difficulty = new CAssetInfo(@"Fonts\ComicSans20");

        public static readonly CAssetInfo[] All = new CAssetInfo[]
        {
            PointStar,
            PointTotal,
            HighScoreTitle,
            HighScorePoints,
            HighScoreReset,
            OutroText,
            Difficulty
        };
    }
}
