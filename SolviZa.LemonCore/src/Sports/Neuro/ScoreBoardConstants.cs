/*
 * Offsets are added to BackingPosition, which puts the left score at (459, 129) and the right
 * score at (561, 129).
 */
using Microsoft.Xna.Framework;


namespace SolviZa.LemonCore.Sports.Neuro
{
	static class ScoreBoardConstants
	{
		public static readonly Vector2 BackingPosition = new Vector2 (407.0f, 77.0f);
		public static readonly Vector2 LeftScoreOffset = new Vector2 (52.0f, 52.0f);
		public static readonly Vector2 RightScoreOffset = new Vector2 (154.0f, 52.0f);
	}
}
