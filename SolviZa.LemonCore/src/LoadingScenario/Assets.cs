/*
 * Lists the loading screen's background and loading bar textures and builds the CAssetManager that
 * loads them, along with wave, mp3 and font lists, from the Content root.
 */
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.LoadingScenario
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
		public static readonly CAssetInfo Background = new CAssetInfo(@"Graphics\SplashLite");
		public static readonly CAssetInfo LoadingBarOverlay = new CAssetInfo(@"Graphics\Loading");

		public static readonly CAssetInfo[] All = new CAssetInfo[]
		{
			Background,
			LoadingBarOverlay,
		};
	}

	class Wavs
	{
		/// <summary>
		/// Empty, so this scenario loads no wave sounds.
		/// </summary>
		public static readonly CAssetInfo[] All = new CAssetInfo[]
		{
		};
	}
}
