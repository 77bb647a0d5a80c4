/*
 * Editable settings for one band-pass filter, read by signal systems through
 * IConstEegFilterSettings.
 */
namespace SolviZa.EegCore
{
	public class CEegFilterSettings : IConstEegFilterSettings
	{
		/// <summary>
		/// Indexes the system's channel settings, so it must be below their count.
		/// </summary>
		public int Channel { get; set; }
		public double LowFreq { get; set; }
		public double HighFreq { get; set; }
		public TEegRangeComparison TrainingGoal { get; set; }
		public TFilterActivity FilterActivity { get; set; }
	}
}
