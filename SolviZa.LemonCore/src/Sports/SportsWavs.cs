/*
 * Holds the sound-effect descriptors for the sports games, grouped into single sounds and arrays
 * from which callers pick one. All starts with three single sounds, and the static constructor
 * appends the cheers, oohs, kicks and game-over sounds, for twelve entries.
 */
using System.Collections.Generic;

using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports
{
    class SportsWavs
    {
        private const string RootFolder = @"Wavs\NeuroSports\";

        /// <summary>
        /// Uses the same path and number as the second entry of CrowdCheers, so that path appears
        /// twice in All.
        /// </summary>
        public static readonly CWavInfo HighScoreCheer = new CWavInfo(RootFolder + "CrowdCheer2", 2340);
        public static readonly CWavInfo[] GameOverSounds = new CWavInfo[] 
        { 
            new CWavInfo(RootFolder + "GameOverSound", 1890),
            new CWavInfo(RootFolder + "GameCompleted", 1710) 
        };
        public static readonly CWavInfo[] CrowdCheers = new CWavInfo[]
        {
            new CWavInfo(RootFolder + "CrowdCheer1", 1880),
            new CWavInfo(RootFolder + "CrowdCheer2", 2340),
            new CWavInfo(RootFolder + "CrowdCheer3", 1650)
        };
        public static readonly CWavInfo[] CrowdOohs = new CWavInfo[]
        {
            new CWavInfo(RootFolder + "CrowdOoh1", 2570),
            new CWavInfo(RootFolder + "CrowdOoh2", 2400)
        };
        /// <summary>
        /// CFootballIdle.Kick picks one of these entries at random for each kick.
        /// </summary>
        public static readonly CWavInfo[] Kicks = new CWavInfo[]
        {
            new CWavInfo(RootFolder + "Kick1", 1400),
            new CWavInfo(RootFolder + "Kick2", 500)
        };
        public static readonly CWavInfo HitPost = new CWavInfo(RootFolder + "HitPost", 1290);
        public static readonly CWavInfo GoalSwish = new CWavInfo(RootFolder + "GoalSwish", 245);

        public static readonly IEnumerable<CAssetInfo> All = new List<CAssetInfo>() 
        {
            SportsWavs.HighScoreCheer,
            SportsWavs.HitPost,
            SportsWavs.GoalSwish
        };
        static SportsWavs()
        {
            // The cast relies on All being initialised as a List, and the order of the AddRange
            // calls sets the order of entries in All.
            List<CAssetInfo> list = (List<CAssetInfo>)All;
            list.AddRange(SportsWavs.CrowdCheers);
            list.AddRange(SportsWavs.CrowdOohs);
            list.AddRange(SportsWavs.Kicks);
            list.AddRange(SportsWavs.GameOverSounds);
        }
    }
}
