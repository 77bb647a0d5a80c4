namespace SolviZa.EegCore
{
	/// <summary>
	/// One band-pass filter of a signal system: the channel it reads, its band in Hz and its use.
	/// </summary>
	public interface IConstEegFilterSettings
	{
		int Channel { get; }
		double LowFreq { get; }
		double HighFreq { get; }
		TEegRangeComparison TrainingGoal { get; }
		TFilterActivity FilterActivity { get; }
	}
}
