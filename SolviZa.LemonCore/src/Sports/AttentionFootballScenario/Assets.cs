/*
 * Lists every asset the attention football scenario loads and builds its CAssetManager from them.
 * Each list class fills a List in its static constructor with this scenario's own entries, then
 * appends the shared sports entries from SportsTextures, SportsWavs, SportsMp3s or SportsFonts, so
 * the manager receives both sets as one sequence. Only the texture list has entries of its own;
 * the wave, mp3 and font lists get just the shared entries.
 */
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
	class Assets
	{
		public static CAssetManager CreateAssetManager(IAppSystems appSystems)
		{
			return new CAssetManager(
				appSystems,
				"Content", "",
				Textures.All, "",
				Wavs.All, "",
				Mp3s.All, "",
				Fonts.All);
		}
	}

	class Textures
	{
		private const string RootFolder = @"Graphics\NeuroSports\Football\";

		public static readonly CAssetInfo Background = new CAssetInfo(RootFolder + "BackgroundLeft");
		public static readonly CAssetInfo GoalPost = new CAssetInfo(RootFolder + "GoalPost");
		public static readonly CAssetInfo Shoe = new CAssetInfo(RootFolder + "Shoe");
		public static readonly CAssetInfo FootballGlow = new CAssetInfo(RootFolder + "BigFootballGlow");

		/// <summary>
		/// An animated texture counts as an asset too, so it can sit in the same list as the still
		/// textures; eight frames looping forward.
		/// </summary>
		public static readonly CAnimatedTextureInfo Football = new CAnimatedTextureInfo(RootFolder + "BigFootball", 8, TAnimationStyle.ForwardLoop, 60);

		/// <summary>
		/// The four fan animations share frame count, style and delay.
		/// </summary>
		private const int FanFrameCount = 2;
		private const TAnimationStyle FanAnimStyle = TAnimationStyle.ForwardLoop;
		private const int FanFrameDelay = 300;
		public static readonly CAnimatedTextureInfo Fan1 = new CAnimatedTextureInfo(RootFolder + "Fans1", FanFrameCount, FanAnimStyle, FanFrameDelay);
		public static readonly CAnimatedTextureInfo Fan2 = new CAnimatedTextureInfo(RootFolder + "Fans2", FanFrameCount, FanAnimStyle, FanFrameDelay);
		public static readonly CAnimatedTextureInfo Fan3 = new CAnimatedTextureInfo(RootFolder + "Fans3", FanFrameCount, FanAnimStyle, FanFrameDelay);
		public static readonly CAnimatedTextureInfo Fan4 = new CAnimatedTextureInfo(RootFolder + "Fans4", FanFrameCount, FanAnimStyle, FanFrameDelay);

		/// <summary>
		/// Exposed as IEnumerable but holds a List, which lets the static constructor append the
		/// shared entries.
		/// </summary>
		public static readonly IEnumerable<CAssetInfo> All;
		static Textures()
		{
			All = new List<CAssetInfo> 
			{
				Background, 
				GoalPost, 
				Football,
				Shoe,
				FootballGlow,
				Fan1, Fan2, Fan3, Fan4,
			};

			// The cast holds because All was assigned a List just above; the static constructor
			// completes before All is first read, so the shared entries are always present when
			// CreateAssetManager uses it.
			var l = (List<CAssetInfo>)All;
			l.AddRange(SportsTextures.All);
		}
	}

	class Wavs
	{
		public static readonly IEnumerable<CAssetInfo> All;
		static Wavs()
		{
			All = new List<CAssetInfo>
			{
			};

			var l = (List<CAssetInfo>)All;
			l.AddRange(SportsWavs.All);
		}
	}

	class Mp3s
	{
		public static readonly IEnumerable<CAssetInfo> All;
		static Mp3s()
		{
			All = new List<CAssetInfo> 
			{
			};

			var l = (List<CAssetInfo>)All;
			l.AddRange(SportsMp3s.All);
		}
	}

	class Fonts
	{
		public static readonly IEnumerable<CAssetInfo> All;
		static Fonts()
		{
			All = new List<CAssetInfo>
			{
			};
			var l = (List<CAssetInfo>)All;
			l.AddRange(SportsFonts.All);
		}
	}
}
