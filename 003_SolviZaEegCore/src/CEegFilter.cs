namespace SolviZa.EegCore
{
	/// <summary>
	/// One band of a signal system: its band-pass filter, its amplitude over the last quarter
	/// second, and its statistics.
	/// </summary>
	public class CEegFilter
	{
		const int AmplitudeWindowSamples = CEegReader.SampleRate / 4;

		internal readonly IConstEegFilterSettings Settings;
		readonly CBandPassFilter BandPass;
		readonly CAmplitudeMeter Meter = new CAmplitudeMeter(AmplitudeWindowSamples);
		internal readonly CEegAmplitudeStats TrainingStats = new CEegAmplitudeStats();
		internal readonly CEegAmplitudeStats SnippedStats = new CEegAmplitudeStats();

		internal double Amplitude { get { return Meter.Amplitude; } }

		internal CEegFilter(IConstEegFilterSettings settings_)
		{
			Settings = settings_;
			BandPass = new CBandPassFilter(Settings.LowFreq, Settings.HighFreq);
		}

		/// <summary>
		/// Statistics count only once warmed up; the snipped ones leave out artifacts.
		/// </summary>
		internal void Add(double sample, bool warmedUp, bool artifact)
		{
			Meter.Add(BandPass.Process(sample));
			if (!warmedUp)
				return;
			TrainingStats.Add(Amplitude);
			if (!artifact)
				SnippedStats.Add(Amplitude);
		}

		internal void Restart()
		{
			BandPass.Reset();
			Meter.Reset();
		}

		internal void ResetStats()
		{
			TrainingStats.Clear();
			SnippedStats.Clear();
		}
	}
}
