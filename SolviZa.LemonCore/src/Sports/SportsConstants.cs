/*
 * Collects the fixed positions, sizes, timings and text format used by the sports game screens,
 * including the pause overlay's button layout.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports
{
	class SportsConstants
	{
		public static readonly Vector2		PointTallyMiddleLeft = new Vector2(15f, 37f);
		public static readonly Vector2		PointStarDestination = new Vector2(37f, 37f);
		public static readonly Vector2		PauseButtonCenter = new Vector2(50f, 718f);
		/// <summary>
		/// Play, restart and home sit 256 pixels apart on one row at y 450.
		/// </summary>
		public static readonly Vector2		PlayButtonCenter = new Vector2(256f, 450f);
		public static readonly Vector2		RestartButtonCenter = new Vector2(512f, 450f);
		public static readonly Vector2		HomeButtonCenter = new Vector2(768f, 450f);
		public static readonly Vector2		OutroTextCenter = new Vector2(512f, 480f);
		public static readonly Vector2		DifficultyMiddleLeft = new Vector2(860, 37);

		public const int					PlayMs = 120000;
		public const float					PointStarSpeed = 0.25f;
		public const int					ButtonWidth = 100;
		public const int					ButtonHeight = 100;
		public const int					OutroMs = 5000;
		public const int					OutroFadeMs = 2000;
		/// <summary>
		/// Nine digits, well inside int's limit of 2,147,483,647.
		/// </summary>
		public const int					MaxScore = 999999999;
		/// <summary>
		/// Filled by string formatting; for example, the value 2 gives "Difficulty: 2".
		/// </summary>
		public const string					DifficultyFormat = "Difficulty: {0}";
	}
}
