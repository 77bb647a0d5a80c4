using System.Linq;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.AssessmentScenario
{
	//Provides access to things like textures and wavs.
	class Assets
	{
		/// <summary>
		/// Generates a single asset manager, ready to go for scenario, specifies what files will get loaded.
		/// Should only need to create this once at the creation of the scenario and then attach it to each layout.
		/// </summary>
		/// <returns>See above.</returns>
		public static CAssetManager CreateAssetManager(IAppSystems appSystems)
		{
			// Create an Asset Manager that references stuff in the Scenario and Sample content projects.  Note that
			// since we want absolute projects we pass an empty string for the root path.  This is fine because absolute
			// projects will throw if a root path is specified.
			return new CAssetManager(appSystems, "Content", "", Textures.All, "", Wavs.All, "", Mp3s.All, "", Fonts.All);
		}
	}

	class Textures
	{
		public static readonly CAssetInfo		Background = new CAssetInfo(@"Graphics\AssessmentBackground");
		public static readonly CAssetInfo		Star = new CAssetInfo(@"Graphics\AssessmentStar");
		/// <summary>
		/// The exit button texture holds 2 frames.
		/// </summary>
		public static readonly CMultiframeTextureInfo ExitButton = new CMultiframeTextureInfo(@"Graphics\Home", 2);
		public static readonly CAssetInfo		Warning = new CAssetInfo(@"Graphics\Caution");

		/// <summary>
		/// Only assets listed in these All arrays are passed to the asset manager; a new field left
		/// out of its array is not loaded.
		/// </summary>
		public static readonly CAssetInfo[] All = 
		{
			Background,
			Star,
			ExitButton,
			Warning,
		};
	}

	class Wavs
	{
		/// <summary>
		/// The second argument is kept per sound file and must be updated whenever a recording is
		/// replaced.
		/// </summary>
		public static readonly CWavInfo		EyesInstruction = new CWavInfo(@"Wavs\EyesOpen", 2560);
		public static readonly CWavInfo		AlertInstruction = new CWavInfo(@"Wavs\AlertAndStar", 3370);
		public static readonly CWavInfo		InformedInstruction = new CWavInfo(@"Wavs\InformWhenTimeUp", 3490);
		public static readonly CWavInfo		TimesUp = new CWavInfo(@"Wavs\TimesUp", 980);

		public static readonly CAssetInfo[] All = 
		{
			EyesInstruction,
			AlertInstruction,
			InformedInstruction,
			TimesUp,
		};
	}

	class Mp3s
	{
		/// <summary>
		/// The asset manager takes a list for every asset kind, so an empty list stands in when a
		/// scenario has no MP3s.
		/// </summary>
		public static readonly CAssetInfo[] All = { };
	}

	class Fonts
	{
		public static readonly CAssetInfo		Small = new CAssetInfo(@"Fonts\Arial18");
		public static readonly CAssetInfo		Medium = new CAssetInfo(@"Fonts\Arial28");
		public static readonly CAssetInfo		Large = new CAssetInfo(@"Fonts\Arial36");

		public static readonly CAssetInfo[] All = 
		{
			Small,
			Medium,
			Large,
		};
	}
}
