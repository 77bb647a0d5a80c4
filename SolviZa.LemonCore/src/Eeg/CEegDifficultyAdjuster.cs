using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Eeg
{
	/// <summary>
	/// Controls the difficulty of a level by varying parameters datapoints towards target scores
	/// </summary>
	class CEegDifficultyAdjuster
	{
		/// <summary>
		/// Averages within 0.05 of the passing score leave the difficulty unchanged; for example,
		/// an average of 0.53 against a passing score of 0.50 does not move the index.
		/// </summary>
		const double ADJUSTMENT_THRESHOLD = 0.05;

		readonly bool Enabled;
		readonly int AdjustmentPeriodMs;
		readonly int InitialDifficulty;
		
		/// <summary>
		/// Milliseconds gathered since the last adjustment; reset whenever the index changes or
		/// adjustment is re-enabled.
		/// </summary>
		double TimeSinceLastAdjustmentMs;
		/// <summary>
		/// Score weighted by elapsed milliseconds, so dividing by the elapsed time gives a
		/// time-weighted average rather than a per-frame one.
		/// </summary>
		double AdjustmentScoreTotal;
		int _DifficultyIndex;
		double _PassingScore;
		int _FailTimeMs;
		int _PassTimeMs;

		/// <summary>
		/// Index of the current difficult setting reflected in the difficulty
		/// configuration table. The higher the number the more challenging the level.
		/// </summary>
		public int DifficultyIndex { get { return _DifficultyIndex; } set { _DifficultyIndex = value; RefreshDifficultySettings(); ResetAdjustmentTallies(); } }

		/// <summary>
		/// Player EEG score must meet or exceed this threshold to pass a round.
		/// </summary>
		public double PassingScore { get { return _PassingScore; } }

		/// <summary>
		/// Player must miss for at least this period of time in order to automatically fail a round.
		/// </summary>
		public int FailTimeMs { get { return _FailTimeMs; } }

		/// <summary>
		/// Player must remain at or above the passing score for at least this period of time in order to automatically pass a round.
		/// </summary>
		public int PassTimeMs { get { return _PassTimeMs; } }

		/// <summary>
		/// Whether the difficult can be adjusted based on the player's scores.
		/// </summary>
		public bool AllowAdjustment { get { return _AllowAdjustment; } set { if (value == _AllowAdjustment) return; _AllowAdjustment = value; if (value) ResetAdjustmentTallies(); } }
		bool _AllowAdjustment = true;

		/// <summary>
		/// The starting index must lie within the difficulty table, since the table is indexed with
		/// it here without a range check.
		/// </summary>
		public CEegDifficultyAdjuster(bool enabled_, int adjustmentPeriodMs_, int startingDifficultyIndex, double defaultPassingScore, int defaultFailTimeMs, int defaultPassTimeMs)
		{
			Enabled = enabled_;
			AdjustmentPeriodMs = adjustmentPeriodMs_;
			InitialDifficulty = startingDifficultyIndex;
			_DifficultyIndex = InitialDifficulty;

			_PassingScore = defaultPassingScore;
			_FailTimeMs = defaultFailTimeMs;
			_PassTimeMs = defaultPassTimeMs;
			RefreshDifficultySettings();
		}

		/// <summary>
		/// Define all the passing variables by their index into the difficulty table.
		/// </summary>
		void RefreshDifficultySettings()
		{
			// Setting DifficultyIndex outside 0 to table length minus 1 throws here; only the
			// automatic adjustment clamps the index.
			CDifficultySettings difficulty = DifficultyTable[DifficultyIndex];

			// When disabled, the default passing score and times from the constructor stay in
			// effect whatever the index.
			if (Enabled)
			{
				_PassingScore = difficulty.Score;	// threshold where the player EEG score must be to pass a round
				_FailTimeMs = difficulty.FailTimeMs;	// max period of continuously missations allowed before failing
				_PassTimeMs = difficulty.PassTimeMs;	// min period player EEG must succeed to pass a round
			}
		}

		/// <summary>
		/// Reset scores and time for the adjustment period.
		/// This does not affect the current difficulty level.
		/// </summary>
		public void ResetAdjustmentTallies()
		{
			TimeSinceLastAdjustmentMs = 0;
			AdjustmentScoreTotal = 0;
		}

		/// <summary>
		/// Update the state of automatic difficulty adjustment
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="latestEegScore"></param>
		public void Update(GameTime gameTime, double latestEegScore)
		{
			// Nothing accumulates while disabled or paused, so time spent paused is never averaged
			// in.
			if (!Enabled || !AllowAdjustment)
				return;

			double elapsedMs = gameTime.ElapsedGameTime.TotalMilliseconds;
			TimeSinceLastAdjustmentMs += elapsedMs;
			AdjustmentScoreTotal += latestEegScore * elapsedMs;

			if (TimeSinceLastAdjustmentMs < AdjustmentPeriodMs)
				return;

			// With scores 0.6 for 3000 ms and 0.2 for 2000 ms, the total is 2200 and the average
			// is 0.44.
			double averageEegScore = AdjustmentScoreTotal / TimeSinceLastAdjustmentMs;
			double adjustment = averageEegScore - PassingScore;

			// reset before anything else, since it will be detrimental not to
			ResetAdjustmentTallies();

			// threshold up/down adjustment value to avoid ticking up/down the difficultly for imperceptible player performance
			if (Math.Abs(adjustment) < ADJUSTMENT_THRESHOLD)
				return;

			// Moves at most one step per period, clamped to the ends of the table, so a strong
			// average cannot jump several levels.
			if (adjustment > 0.0)
			{
				// make more difficult by incrementing index to a more demanding passing score and shorter failure time
				_DifficultyIndex = Math.Min(DifficultyTable.Length - 1, DifficultyIndex + 1);
			}
			else
			{
				// make less difficult by decrementing the index to a weaker passing event and longer failure time
				_DifficultyIndex = Math.Max(0, DifficultyIndex - 1);
			}

			// The private field is set directly so tallies are not reset a second time, as the
			// public setter would do.
			RefreshDifficultySettings();
		}

		public class CDifficultySettings
		{
			public readonly double Score;
			public readonly int PassTimeMs;
			public readonly int FailTimeMs;

			/// <summary>
			/// Times are given in seconds and truncated to whole milliseconds, so 1.3 seconds
			/// becomes 1300 ms.
			/// </summary>
			public CDifficultySettings(double score_, double passTimeS_, double failTimeS_)
			{
				Score = score_;
				PassTimeMs = (int)(passTimeS_ * 1000);
				FailTimeMs = (int)(failTimeS_ * 1000);
			}
		}

		/// <summary>
		/// This array defines the settings for all difficulty levels in-game in a linear progression. Arrays indices
		/// are in increasing order of difficultly with the lowest index representing easiest and highest representing hardest.
		/// </summary>
		public static readonly CDifficultySettings[] DifficultyTable = new CDifficultySettings[]
		{
			new CDifficultySettings(0.05, 1.0, 7.7),
			new CDifficultySettings(0.10, 1.3, 7.4),
			new CDifficultySettings(0.15, 1.6, 7.1),
			new CDifficultySettings(0.20, 1.9, 6.8),
			new CDifficultySettings(0.25, 2.2, 6.5),
			new CDifficultySettings(0.30, 2.5, 6.2),
			new CDifficultySettings(0.35, 2.8, 5.9),
			new CDifficultySettings(0.40, 3.1, 5.6),
			new CDifficultySettings(0.45, 3.4, 5.3),
			new CDifficultySettings(0.50, 3.7, 5.0),
			new CDifficultySettings(0.55, 4.0, 4.7),
			new CDifficultySettings(0.60, 4.3, 4.4),
			new CDifficultySettings(0.65, 4.6, 4.1),
			new CDifficultySettings(0.70, 4.9, 3.8),
			new CDifficultySettings(0.75, 5.2, 3.5),
			new CDifficultySettings(0.80, 5.5, 3.2),
			new CDifficultySettings(0.85, 5.8, 2.9),
			new CDifficultySettings(0.90, 6.1, 2.6),
			new CDifficultySettings(0.95, 6.4, 2.3),
			new CDifficultySettings(1.00, 6.7, 2.0)
		};
	}
}
