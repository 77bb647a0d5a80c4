namespace SolviZa.EegCore
{
	/// <summary>
	/// One filter's figures at the time they were taken, amplitudes in µV as a sine's amplitude
	/// (peak): the current amplitude, its statistics since the last ResetStats, and the same
	/// over the stretches free of artifacts.
	/// </summary>
	public class CEegStats
	{
		public double TrainingImmediateAmplitude { get; }
		public CEegAmplitudeStats TrainingStats { get; }
		public double SnippedStdDev { get; }
		public double SnippedTotalMean { get; }

		internal CEegStats(double trainingImmediateAmplitude_, CEegAmplitudeStats trainingStats_, double snippedStdDev_, double snippedTotalMean_)
		{
			TrainingImmediateAmplitude = trainingImmediateAmplitude_;
			TrainingStats = trainingStats_;
			SnippedStdDev = snippedStdDev_;
			SnippedTotalMean = snippedTotalMean_;
		}
	}
}
