/*
 * Declares the front-end screen's asset lists and builds the manager that loads them.
 * CreateAssetManager hands a new CAssetManager the "Content" root and then the texture, wave, MP3
 * and font lists, in that order, each preceded by its own string argument, so an asset reaches the
 * manager only if it is listed in one of the All arrays. Textures builds most of its paths from
 * RootDir, while a few point at the shared Graphics folder; Wavs and Mp3s hold no entries. The
 * classes share nothing but static read-only fields, which are initialized in declaration order
 * within each class.
 */
using SolviZa.ScenarioFrameworkCore;


namespace SolviZa.LemonCore.FrontEndScenario
{
	class Assets
	{
		/// <summary>
		/// Builds a new manager on every call, since nothing here caches it. The All arrays are
		/// read at that moment, so the lists it receives are whatever those arrays hold.
		/// </summary>
		public static CAssetManager CreateAssetManager (IAppSystems appSystems)
		{
			return new CAssetManager (appSystems,
					"Content", "", Textures.All,
					"", Wavs.All,
					"", Mp3s.All,
					"", Fonts.All);
		}
	}


	class Textures
	{
		/// <summary>
		/// Evaluates to Graphics\FrontEnd\ including the trailing backslash, so RootDir +
		/// "HighScore" gives Graphics\FrontEnd\HighScore and RootDir + @"Exit\Backing" gives
		/// Graphics\FrontEnd\Exit\Backing.
		/// </summary>
		private const string RootDir = @"Graphics\FrontEnd" + @"\";

		/// <summary>
		/// Background skips RootDir and points straight into the shared Graphics folder, as
		/// GraphDot and HomeButton do below.
		/// </summary>
		public static readonly CAssetInfo Background = new CAssetInfo (@"Graphics\BackgroundLite");
		public static readonly CAssetInfo TextMask = new CAssetInfo (RootDir + @"Info\TextMaskLite");
		public static readonly CAssetInfo HighScore = new CAssetInfo (RootDir + "HighScore");
		public static readonly CAssetInfo GraphBacking = new CAssetInfo (RootDir + "GraphBacking");
		public static readonly CAssetInfo GraphDot = new CAssetInfo (@"Graphics\GraphDot");
		public static readonly CAssetInfo ConnectionStatusBox = new CAssetInfo (RootDir + "ConnectionStatusBox");
		public static readonly CAssetInfo SliderBar = new CAssetInfo (RootDir + "SliderBar");
		public static readonly CAssetInfo SliderBall = new CAssetInfo (RootDir + "SliderBall");
		public static readonly CAssetInfo UpDownBox = new CAssetInfo (RootDir + "UpDownBox");
		public static readonly CAssetInfo Arrow = new CAssetInfo (RootDir + @"Info\Arrow");
		public static readonly CAssetInfo ExitBacking = new CAssetInfo (RootDir + @"Exit\Backing");
		public static readonly CAssetInfo DeviceBuyOverlay = new CAssetInfo (RootDir + "DeviceBuy");

		/// <summary>
		/// Multiframe entries take a path plus a count. Every one here passes 2 except UpDownButton
		/// and AgreeButton, which pass 3.
		/// </summary>
		public static readonly CMultiframeTextureInfo ExitButton = new CMultiframeTextureInfo (RootDir + "Exit", 2);
		public static readonly CMultiframeTextureInfo GraphButton = new CMultiframeTextureInfo (RootDir + "Graph", 2);
		public static readonly CMultiframeTextureInfo InfoButton = new CMultiframeTextureInfo (RootDir + "InfoButton", 2);
		public static readonly CMultiframeTextureInfo LargeToggleButton = new CMultiframeTextureInfo (RootDir + "LargeToggleButton", 2);
		public static readonly CMultiframeTextureInfo LargeButton = new CMultiframeTextureInfo (RootDir + "LargeButton", 2);
		public static readonly CMultiframeTextureInfo WebsiteMoreButton = new CMultiframeTextureInfo (RootDir + "More", 2);
		public static readonly CMultiframeTextureInfo MusicMuteButton = new CMultiframeTextureInfo (RootDir + "MusicMute", 2);
		public static readonly CMultiframeTextureInfo PlayButton = new CMultiframeTextureInfo (RootDir + "Play", 2);
		public static readonly CMultiframeTextureInfo SetupButton = new CMultiframeTextureInfo (RootDir + "Setup", 2);
		public static readonly CMultiframeTextureInfo SmallToggleButton = new CMultiframeTextureInfo (RootDir + "SmallToggleButton", 2);
		public static readonly CMultiframeTextureInfo SoundMuteButton = new CMultiframeTextureInfo (RootDir + "SpeakerMute", 2);
		public static readonly CMultiframeTextureInfo HomeButton = new CMultiframeTextureInfo (@"Graphics\Home", 2);
		public static readonly CMultiframeTextureInfo UpDownButton = new CMultiframeTextureInfo (RootDir + "UpDownButton", 3);
		public static readonly CMultiframeTextureInfo EulaButton = new CMultiframeTextureInfo (RootDir + @"Info\EulaButton", 2);
		public static readonly CMultiframeTextureInfo PrivacyButton = new CMultiframeTextureInfo (RootDir + @"Info\PrivacyButton", 2);
		public static readonly CMultiframeTextureInfo RateButton = new CMultiframeTextureInfo (RootDir + @"Info\RateButton", 2);
		public static readonly CMultiframeTextureInfo WebsiteButton = new CMultiframeTextureInfo (RootDir + @"Info\WebsiteButton", 2);
		public static readonly CMultiframeTextureInfo RateBanner = new CMultiframeTextureInfo (RootDir + @"Exit\RateBanner", 2);
		public static readonly CMultiframeTextureInfo WebsiteBanner = new CMultiframeTextureInfo (RootDir + @"Exit\WebsiteBanner", 2);
		public static readonly CMultiframeTextureInfo NoButton = new CMultiframeTextureInfo (RootDir + @"Exit\NoButton", 2);
		public static readonly CMultiframeTextureInfo YesButton = new CMultiframeTextureInfo (RootDir + @"Exit\YesButton", 2);

		public static readonly CMultiframeTextureInfo CheckBox = new CMultiframeTextureInfo (RootDir + "CheckBox", 2);
		public static readonly CMultiframeTextureInfo AgreeButton = new CMultiframeTextureInfo (RootDir + "Agree", 3);
		public static readonly CMultiframeTextureInfo UpgradeButton = new CMultiframeTextureInfo (RootDir + "Upgrade", 2);

		public static readonly CMultiframeTextureInfo SmallButton = new CMultiframeTextureInfo (RootDir + "SmallButton", 2);        

		/// <summary>
		/// CAnimatedTextureInfo entries also take an animation style and a further number. All
		/// three info types are stored in the CAssetInfo array All, so each of them must be usable
		/// as a CAssetInfo.
		/// </summary>
		public static readonly CMultiframeTextureInfo Device = new CMultiframeTextureInfo (RootDir + "Device", 2);
		public static readonly CAssetInfo DeviceDisabled = new CAssetInfo (RootDir + "DeviceDisabled");
		public static readonly CAssetInfo Connected = new CAssetInfo (RootDir + "Connected");
		public static readonly CAnimatedTextureInfo Connecting = new CAnimatedTextureInfo (RootDir + "Connecting", 3, TAnimationStyle.Bounce, 1000);
		public static readonly CAssetInfo Failed = new CAssetInfo (RootDir + "Failed");
		/// <summary>
		/// Handshaking is the last field before All. Static initializers run in textual order, so a
		/// texture declared below All would still be null when All is built. A new texture must
		/// therefore go above All and also be added to it, or the manager never receives it.
		/// </summary>
		public static readonly CAnimatedTextureInfo Handshaking = new CAnimatedTextureInfo (RootDir + "Handshaking", 3, TAnimationStyle.Bounce, 1000);

		// the All array.
		public static readonly CAssetInfo[] All = new CAssetInfo[]
			{
				Background,
				HighScore,
				ExitButton,
				GraphButton,
				InfoButton,
				LargeToggleButton,
				LargeButton,
				WebsiteMoreButton,
				MusicMuteButton,
				PlayButton,
				SetupButton,
				SmallToggleButton,
				SoundMuteButton,
				Device,
				DeviceDisabled,
				Connected,
				Connecting,
				Failed,
				Handshaking,
				HomeButton,
				GraphBacking,
				GraphDot,
				ConnectionStatusBox,
				SliderBar,
				SliderBall,
				UpDownButton,
				UpDownBox,
				TextMask,
				EulaButton,
				PrivacyButton,
				RateButton,
				WebsiteButton,
				ExitBacking,
				RateBanner,
				WebsiteBanner,
				NoButton,
				YesButton,
				Arrow,
				CheckBox,
				AgreeButton,
				UpgradeButton,
				SmallButton,
				DeviceBuyOverlay
			};
	}


	/// <summary>
	/// Holds no entries, so the manager gets an empty wave list. A sound is passed to
	/// CreateAssetManager only by adding it to this array.
	/// </summary>
	class Wavs
	{
		public static readonly CAssetInfo[] All = new CAssetInfo[]
			{
			};
	}


	/// <summary>
	/// Also empty. MP3 assets must be listed here to be passed to the manager.
	/// </summary>
	class Mp3s
	{
		public static readonly CAssetInfo[] All = new CAssetInfo[]
			{
			};
	}


	class Fonts
	{
		/// <summary>
		/// Each font has its own field and is listed again in All. A font left out of All is not
		/// passed to the manager.
		/// </summary>
		public static readonly CAssetInfo Medium =	new CAssetInfo (@"Fonts\Arial23");
		public static readonly CAssetInfo Large =	new CAssetInfo (@"Fonts\Arial28");
		public static readonly CAssetInfo Small =	new CAssetInfo (@"Fonts\Arial18");
		public static readonly CAssetInfo LongText = new CAssetInfo (@"Fonts\TimesNewRoman19");


		/// <summary>
		/// Must stay below the four fields above, because static initializers run in text order and
		/// a field declared later would still be null here.
		/// </summary>
		public static readonly CAssetInfo[] All = new CAssetInfo[]
			{
				Medium,
				Large,
				Small,
				LongText
			};
	}
}
