/*
 * Holds the fixed layout positions, on-screen strings, timing values and colors for the assessment
 * screen as static read-only fields and constants. Keeping them here lets the drawing code and the
 * timing code read the same values from one place.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.AssessmentScenario
{
	static class Constants
	{
		public static readonly Vector2	ExitButtonCenter			= new Vector2(50f, 50f);
		public static readonly Vector2	ProtocolTextCenter			= new Vector2(512f, 50f);
		/// <summary>
		/// The instruction lines share x = 512 and step down by 75 pixels each: 50, 125, 200, then
		/// 275.
		/// </summary>
		public static readonly Vector2	EyesTextCenter				= new Vector2(512f, 125f);
		public static readonly Vector2	AlertTextCenter				= new Vector2(512f, 200f);
		public static readonly Vector2	InformedTextCenter			= new Vector2(512f, 275f);
		public static readonly Vector2	TimeRemainingTextCenter		= new Vector2(512f, 350f);
		public static readonly Vector2	TimeTextCenter				= new Vector2(512f, 400f);
		public static readonly Vector2	ErrorTextCenter				= new Vector2(512f, 650f);
		public static readonly Vector2	WarningTextCenter			= new Vector2(512f, 725f);
		public static readonly Vector2	StarCenter					= new Vector2(512f, 525f);
		/// <summary>
		/// The two icons sit 447 pixels to either side of x = 512 (at 65 and 959), on about the
		/// same row as the warning text at y 725.
		/// </summary>
		public static readonly Vector2[]  WarningIconCenters			= 
		{
			new Vector2(65f, 723f),
			new Vector2(959f, 723f),
		};

		public const string EyesText				= "Please keep your eyes open.";
		public const string AlertText				= "Stay alert and focus on the star.";
		public const string InformedText			= "You will be informed when the time is up.";
		public const string TimeRemainingText		= "Time Remaining:";
		public const string TimesUpText				= "Time's up.";
		/// <summary>
		/// Above this many milliseconds of signal errors, the baseline is flagged as possibly
		/// invalid.
		/// </summary>
		public const double WarningThresholdMs		= 5000;

		/// <summary>
		/// The 5000 ms WarningThresholdMs above is one sixth of the 30000 ms AssessmentMs run.
		/// </summary>
		public const string ErrorWarning			= "Warning!  Some errors have occurred, which may invalidate your assessment.";

		public const string SaveTitle				= "Daily Baseline Completed!";
		/// <summary>
		/// This message breaks onto two lines with \n, while SaveErrorMessage has no break of its
		/// own.
		/// </summary>
		public const string SaveMessage				= "Today's baseline is completed.\nWould you like to save this data?";
		public const string SaveErrorTitle			= "Baseline Completed With Errors.";
		public const string SaveErrorMessage		= "Your baseline was completed, but some errors occurred while recording.  Would you still like to save this baseline?";

		/// <summary>
		/// The assessment lasts 30 seconds.
		/// </summary>
		public const int AssessmentMs				= 30000;

		/// <summary>
		/// Four colors, indexed 0 to 3; any index outside that range throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static readonly Color[]	BackgroundColors			=
		{
			Color.YellowGreen,
			Color.LimeGreen,
			Color.Yellow,
			Color.DeepSkyBlue,
		};
	}
}
