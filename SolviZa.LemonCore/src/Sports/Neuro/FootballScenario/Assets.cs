/*
 * Declares the football scenario's asset paths and builds its asset manager. Each asset class's
 * static constructor builds an All list that combines its own entries with the matching shared
 * Neuro list. CreateAssetManager hands these lists to CAssetManager under the "Content" root.
 */
using System.Collections.Generic;
using System.Linq;
using SolviZa.ScenarioFrameworkCore;

// Ignore Spelling: neuro

namespace SolviZa.LemonCore.Sports.Neuro.FootballScenario
{
    internal class Assets
    {
        public static CAssetManager CreateAssetManager(IAppSystems appSystems)
        {
            return new CAssetManager(appSystems,
                "Content", "", Textures.All,
                "", Wavs.All,
                "", Mp3s.All, "", Fonts.All);
        }
    }

    internal class Textures
    {
        /// <summary>
        /// Paths use backslashes and are relative to the content root.
        /// </summary>
        private const string RootFolder = "Graphics\\NeuroSports\\Football\\";
        public static readonly CAssetInfo[] Backgrounds = new[]
        {
            new CAssetInfo(RootFolder + "BackgroundLeft"),
            new CAssetInfo(RootFolder + "BackgroundRight")
        };
        public static readonly CAssetInfo GoalPost = new CAssetInfo(RootFolder + "GoalPost");
        public static readonly CAssetInfo GoalPostGlow = new CAssetInfo(RootFolder + "GoalPostGlow");
        /// <summary>
        /// Frame count, style and delay are shared by all four fan animations so they animate
        /// alike.
        /// </summary>
        private const int FanFrameCount = 2;
        private const TAnimationStyle FanAnimStyle = TAnimationStyle.Bounce;
        private const int FanFrameDelay = 300;
        public static readonly CAnimatedTextureInfo Fan1 = new CAnimatedTextureInfo(RootFolder + "Fans1", FanFrameCount, FanAnimStyle, FanFrameDelay);
        public static readonly CAnimatedTextureInfo Fan2 = new CAnimatedTextureInfo(RootFolder + "Fans2", FanFrameCount, FanAnimStyle, FanFrameDelay);
        public static readonly CAnimatedTextureInfo Fan3 = new CAnimatedTextureInfo(RootFolder + "Fans3", FanFrameCount, FanAnimStyle, FanFrameDelay);
        public static readonly CAnimatedTextureInfo Fan4 = new CAnimatedTextureInfo(RootFolder + "Fans4", FanFrameCount, FanAnimStyle, FanFrameDelay);
        /// <summary>
        /// Eight frames looping forward, with its own delay.
        /// </summary>
        public static readonly CAnimatedTextureInfo Football = new CAnimatedTextureInfo(RootFolder + "Football", 8, TAnimationStyle.ForwardLoop, 70);
        public static readonly CAssetInfo Shoe = new CAssetInfo(RootFolder + "Shoe");

        public static readonly IEnumerable<CAssetInfo> All;

        static Textures()
        {
            var temp = new List<CAssetInfo>
            {
                GoalPost,
                GoalPostGlow,
                Fan1,
                Fan2,
                Fan3,
                Fan4,
                Football,
                Shoe
            };
            // All refers to the same list object, so the ranges added below still end up in All.
            All = temp;

            // Add
            temp.AddRange(Backgrounds);
            // Reading NeuroTextures.All runs that class's static setup first if it has not yet
            // run.
            temp.AddRange(NeuroTextures.All);
        }
    }
    internal class Wavs
    {
        public static readonly IEnumerable<CAssetInfo> All;

        static Wavs()
        {
            All = new List<CAssetInfo>();

            // Add
            ((List<CAssetInfo>) All).AddRange(NeuroWavs.All);
        }
    }
    internal class Mp3s
    {
        public static readonly IEnumerable<CAssetInfo> All;

        static Mp3s()
        {
            All = new List<CAssetInfo>();

            // Add
            ((List<CAssetInfo>) All).AddRange(NeuroMp3s.All);
        }
    }

    internal class Fonts
    {
        public static readonly IEnumerable<CAssetInfo> All;

        static Fonts()
        {
            All = new List<CAssetInfo>();

            // Add
            ((List<CAssetInfo>) All).AddRange(NeuroFonts.All);
        }
    }
}
