/*
 * Holds the music and jingle asset descriptors, with All collecting every one of them. All starts
 * with HighScore and EndGame, and the static constructor appends the ten background tracks, making
 * twelve entries.
 */
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports
{
    class SportsMp3s
    {
        public static readonly CAssetInfo HighScore = new CAssetInfo(@"Mp3s\HighScore");
        public static readonly CAssetInfo EndGame = new CAssetInfo(@"Mp3s\EndGame");
        public static readonly CAssetInfo[] Music = new CAssetInfo[] 
        { 
            new CAssetInfo(@"Mp3s\BackgroundMusic01"),
            new CAssetInfo(@"Mp3s\BackgroundMusic02"),
            new CAssetInfo(@"Mp3s\BackgroundMusic03"),
            new CAssetInfo(@"Mp3s\BackgroundMusic04"),
            new CAssetInfo(@"Mp3s\BackgroundMusic05"),
            new CAssetInfo(@"Mp3s\BackgroundMusic06"),
            new CAssetInfo(@"Mp3s\BackgroundMusic07"),
            new CAssetInfo(@"Mp3s\BackgroundMusic08"),
            new CAssetInfo(@"Mp3s\BackgroundMusic09"),
            new CAssetInfo(@"Mp3s\BackgroundMusic10")
        };

        public static readonly IEnumerable<CAssetInfo> All = new List<CAssetInfo>() 
        {
            SportsMp3s.HighScore,
            SportsMp3s.EndGame
        };
        static SportsMp3s()
        {
            ((List<CAssetInfo>)All).AddRange(SportsMp3s.Music);
        }
    }
}
