/*
 * Holds fixed values for the neuro sports: two 20-entry tables and one 5-entry table, screen
 * positions and scales, result texts, and graph sampling settings.
 */
using Microsoft.Xna.Framework;


namespace SolviZa.LemonCore.Sports.Neuro
{
	static class NeuroSportConstants
	{
		/// <summary>
		/// Twenty values rising from 0.05 to 0.85, each repeated for two consecutive indices, so
		/// valid indices run from 0 to 19.
		/// </summary>
		public static readonly double[] AiDifficultyLevels =
			new double[] { 0.05, 0.05, 0.1, 0.1, 0.15, 0.15, 0.25, 0.25, 0.35, 0.35, 0.45, 0.45, 0.55, 0.55, 0.65,
			0.65, 0.75, 0.75, 0.85, 0.85 };

		public static readonly Vector2 BrainPosition = new Vector2 (512.0f, 37.0f);
		/// <summary>
		/// Also twenty entries, each equal to 100 + 50 × index, so index 0 gives 100, index 3 gives
		/// 250 and index 19 gives 1050.
		/// </summary>
		public static readonly int[] EegPointMax =
			new int[] { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550, 600, 650, 700, 750, 800, 850, 900, 950,
			1000, 1050 };
		public static readonly double[] EegStarScale =
			new double[] { 0.4, 0.6, 0.8, 1, 1 };

		public const int ShotMs = 2000;

		public const string Player1WinText = "You beat the computer!";
		public const string Player2WinText = "The computer beat you!";
		public const string TieText = "You tied with the computer!";

		public static readonly Color GraphDatumTint = Color.DeepSkyBlue;

		// graphs: hud.
		public static readonly Vector2 GraphHudCenter = new Vector2 (712.0f, 37.0f);
		public static readonly float GraphHudScale = 0.35f;

		// graphs: pause.
		public static readonly Vector2 GraphPauseCenter = new Vector2 (512.0f, 300.0f);
		public static readonly float GraphPauseScale = 1.0f;
		
		// graphs: bounds (world bounds based on the backing).
		public static readonly Vector2 GraphBottomLeft = new Vector2 (-334.0f, 81.0f);
		public static readonly Vector2 GraphTopRight = new Vector2 (386.0f, -90.0f);

		// error message: middle.
		public static readonly Vector2 EegErrorMessageCenter = new Vector2 (512.0f, 542.0f);

		// graph manager.
		public const int GraphDataRateMs = 2500;
		private const int GraphDataWindowMs = 60000;
		/// <summary>
		/// Uses integer division, so 60000 / 2500 = 24 points. A rate that does not divide 60000
		/// evenly would be rounded down.
		/// </summary>
		public const int GraphDataWindowPoints = GraphDataWindowMs / GraphDataRateMs;
	}
}
