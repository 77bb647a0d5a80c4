/*
 * Tracks two players' scores and shows each one as centered text over a backing image. AddScore
 * and Reset change a score and its text together, so the two stay in step. GetWinner reads only
 * the stored integers.
 */
using System;

using Microsoft.Xna.Framework;

using SolviZa.ScenarioFrameworkCore;


namespace SolviZa.LemonCore.Sports.Neuro
{
	class CScoreBoard : IDisposable
	{
		// FIELDS.

		// sprites.
		private CTextureDrawable Backing;
		/// <summary>
		/// Index 0 is the left score and index 1 the right one, matching the player index used by
		/// AddScore and GetWinner.
		/// </summary>
		private CImageTextDrawable[] ScoreTexts = new CImageTextDrawable[2];

		// scores.
		private int[] Scores = new int[2];


		// CONSTRUCTOR.

		public CScoreBoard (IScenarioSystems scenarioSystems)
		{
			// create sprites.
			Backing = new CTextureDrawable (scenarioSystems, (int)TZLayer.HudBar,
					ScoreBoardConstants.BackingPosition, NeuroTextures.ScoreBoard);
			
			Vector2 pos = ScoreBoardConstants.BackingPosition + ScoreBoardConstants.LeftScoreOffset;
			// Score texts sit one layer above the backing so they draw over it.
			ScoreTexts[0] = new CImageTextDrawable (scenarioSystems, (int)TZLayer.HudItem, pos, NeuroFonts.ScoreBoard, "0");
			ScoreTexts[0].Alignment = TImageAlignment.Center;
			
			pos = ScoreBoardConstants.BackingPosition + ScoreBoardConstants.RightScoreOffset;
			ScoreTexts[1] = new CImageTextDrawable (scenarioSystems, (int)TZLayer.HudItem, pos, NeuroFonts.ScoreBoard, "0");
			ScoreTexts[1].Alignment = TImageAlignment.Center;
		}


		// -- IDispoable Interface Methods --

		public void Dispose ()
		{
			SafeDispose.Dispose (ref Backing);
			SafeDispose.Dispose (ref ScoreTexts[0]);
			SafeDispose.Dispose (ref ScoreTexts[1]);
		}


		// -- Public Methods --

		public void AddScore (int playerIndex)
		{
			// playerIndex must be 0 or 1. Any other value makes the array index throw before
			// anything is changed.
			Scores[playerIndex]++;
			ScoreTexts[playerIndex].Text = Scores[playerIndex].ToString ();
		}


		// returns -1 if scores are tied.
		public int GetWinner ()
		{
			int score0 = Scores[0];
			int score1 = Scores[1];

			// Equal scores, including 0 to 0 after Reset, give -1. Otherwise the result is the
			// index of the higher score.
			if (score0 == score1)
				return -1;
			else if (score0 > score1)
				return 0;
			else
				return 1;
		}


		public void Reset ()
		{
			for (int i=0; i<Scores.Length; i++)
			{
				Scores[i] = 0;
				ScoreTexts[i].Text = "0";
			}
		}
	}
}
