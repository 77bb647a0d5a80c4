using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SolviZa.EegCore
{
	/// <summary>
	/// Turns a reader's samples into band amplitudes: a band-pass filter per filter setting and an
	/// artifact detector per channel setting. Each Update takes the samples that came since the
	/// last one. While the reader reports no good signal, the samples are skipped and the filters
	/// start afresh, so WarmedUp waits for them to settle on good signal again.
	/// </summary>
	public class CEegSystem : IDisposable
	{
		/// <summary>
		/// Good signal needed before the filters count as settled: one second, several times the
		/// filters' decay and the amplitude window.
		/// </summary>
		const int WarmUpSamples = CEegReader.SampleRate;

		internal readonly CEegReader Reader;
		readonly bool DetectArtifacts;
		readonly CArtifactDetector[] Detectors;
		long NextSample;
		int GoodSamples;

		public IConstEegSystemSettings Settings { get; }
		public ReadOnlyCollection<CEegFilter> Filters { get; }

		public bool WarmedUp { get { return GoodSamples >= WarmUpSamples; } }

		/// <summary>
		/// True while an artifact is active on any channel.
		/// </summary>
		internal bool ArtifactActive { get { return DetectArtifacts && Detectors.Any(d => d.Active); } }

		/// <param name="detectArtifacts_">Whether the channels' artifact detection runs: without it
		/// nothing is snipped and no MuscleClenching error is raised.</param>
		public CEegSystem(CEegReader reader_, IConstEegSystemSettings settings_, bool detectArtifacts_)
		{
			Reader = reader_;
			Settings = settings_;
			DetectArtifacts = detectArtifacts_;
			Filters = Settings.FilterSettings.Select(f => new CEegFilter(f)).ToList().AsReadOnly();
			Detectors = Settings.ChannelSettings.Select(c => new CArtifactDetector(c)).ToArray();
			NextSample = Reader.SampleCount;
		}

		/// <summary>
		/// The reader belongs to the caller, and nothing else is held.
		/// </summary>
		public void Dispose()
		{
		}

		public void Update()
		{
			long sampleCount = Reader.SampleCount;
			if (SimpleEegErrorSystem.GetReaderError(Reader) != TSimpleEegError.None)
			{
				Restart();
			}
			else
			{
				for (long i = Math.Max(NextSample, sampleCount - CEegReader.BufferLength); i < sampleCount; i++)
					Add(Reader.GetSample(i));
			}
			NextSample = sampleCount;
		}

		public CEegStats GetFilterStats(int filterIndex)
		{
			CEegFilter filter = Filters[filterIndex];
			return new CEegStats(filter.Amplitude, filter.TrainingStats.Copy(),
				filter.SnippedStats.AmplitudeStdDev, filter.SnippedStats.AmplitudeMean);
		}

		public void ResetStats()
		{
			foreach (CEegFilter filter in Filters)
				filter.ResetStats();
		}

		/// <summary>
		/// Starts over from the reader's next sample: filters, warm-up and statistics.
		/// </summary>
		public void Reset()
		{
			Restart();
			ResetStats();
			NextSample = Reader.SampleCount;
		}

		void Restart()
		{
			GoodSamples = 0;
			foreach (CEegFilter filter in Filters)
				filter.Restart();
			foreach (CArtifactDetector detector in Detectors)
				detector.Reset();
		}

		void Add(double sample)
		{
			foreach (CArtifactDetector detector in Detectors)
				detector.Add(sample);
			if (GoodSamples < WarmUpSamples)
				GoodSamples++;
			foreach (CEegFilter filter in Filters)
				filter.Add(sample, WarmedUp, DetectArtifacts && Detectors[filter.Settings.Channel].Active);
		}
	}
}
