using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SolviZa.EegCore;
using Xunit;

namespace SolviZa.Tests
{
	/// <summary>
	/// The EEG library as the game uses it, fed by the stand-in headset, which streams a sample file
	/// written here in real time. Tests that set SOLVIZA_EEG_FILE share this collection, so they
	/// never run at the same time.
	/// </summary>
	[Collection("SOLVIZA_EEG_FILE")]
	public class EegCoreTests : IDisposable
	{
		const int SampleRate = 512;
		const double Amplitude = 20;

		readonly string SampleFile = Path.GetTempFileName();
		readonly List<(double Seconds, TSimpleEegError Error)> Errors = new List<(double, TSimpleEegError)>();
		CEegReader Reader;
		CEegSystem System;

		public void Dispose()
		{
			if (Reader != null)
				Reader.Dispose();
			Environment.SetEnvironmentVariable("SOLVIZA_EEG_FILE", null);
			File.Delete(SampleFile);
		}

		[Fact]
		public void SineShowsInItsBandOnly()
		{
			Connect(SampleRate * 2, n => Sine(n));
			RunUntil(() => System.WarmedUp);
			System.ResetStats();
			RunUntil(() => Seconds() > 1.3);

			Assert.Equal(TSimpleEegError.None, SimpleEegErrorSystem.GetSystemError(System));
			Assert.InRange(System.GetFilterStats(0).TrainingImmediateAmplitude, 0.9 * Amplitude, 1.1 * Amplitude);
			Assert.InRange(System.GetFilterStats(0).TrainingStats.AmplitudeMean, 0.9 * Amplitude, 1.1 * Amplitude);
			Assert.InRange(System.GetFilterStats(1).TrainingStats.AmplitudeMean, 0, 0.1 * Amplitude);
		}

		[Fact]
		public void BadChecksumIsDropped()
		{
			List<short> raws = new List<short>();
			CPacketParser parser = new CPacketParser(poor => { }, raw => raws.Add(raw));
			byte[] good = { 0xAA, 0xAA, 0x04, 0x80, 0x02, 0x01, 0x02, 0x7A };
			byte[] bad = { 0xAA, 0xAA, 0x04, 0x80, 0x02, 0xFF, 0xFE, 0x7A };

			parser.Parse(good.Concat(bad).ToArray());
			parser.Parse(good.Take(5).ToArray());
			parser.Parse(good.Skip(5).ToArray());

			Assert.Equal(new short[] { 0x0102, 0x0102 }, raws);
		}

		/// <summary>
		/// A muscle burst at 1.2-1.5 s, then a blink at 2.45-2.75 s: each raises its error, and the
		/// snipped figures keep to the clean signal while the burst lifts the training figures.
		/// </summary>
		[Fact]
		public void ArtifactsAreSnippedAndRaiseTheirError()
		{
			Random random = new Random(1);
			Connect(SampleRate * 3, n =>
			{
				double t = (double)n / SampleRate;
				double blink = (t >= 2.45 && t < 2.75) ? 250 * Math.Pow(Math.Sin(Math.PI * (t - 2.45) / 0.3), 2) : 0;
				double muscle = (t >= 1.2 && t < 1.5) ? 30 * Gaussian(random) : 0;
				return Sine(n) + blink + muscle;
			});
			RunUntil(() => System.WarmedUp);
			System.ResetStats();
			RunUntil(() => Seconds() > 2.8);

			Assert.Equal(new[] { TSimpleEegError.None }, ErrorsBetween(1.02, 1.2));
			Assert.Contains(TSimpleEegError.MuscleClenching, ErrorsBetween(1.25, 1.5));
			Assert.Equal(new[] { TSimpleEegError.None }, ErrorsBetween(2.2, 2.45));
			Assert.Contains(TSimpleEegError.MuscleClenching, ErrorsBetween(2.55, 2.75));
			CEegStats high = System.GetFilterStats(1);
			Assert.InRange(System.GetFilterStats(0).SnippedTotalMean, 0.9 * Amplitude, 1.1 * Amplitude);
			Assert.InRange(high.SnippedTotalMean, 0, 0.1 * Amplitude);
			Assert.True(high.TrainingStats.AmplitudeMean > 1.5 * high.SnippedTotalMean);
			Assert.True(high.TrainingStats.AmplitudeStdDev > 3 * high.SnippedStdDev);
		}

		/// <summary>
		/// Two seconds on the head, then off it: the headset's poor-signal report of 200 ends the
		/// warm-up and gives SignalPoor.
		/// </summary>
		[Fact]
		public void OffHeadGivesSignalPoor()
		{
			Connect(SampleRate * 4, n => Sine(n), n => n < SampleRate * 2 ? 0 : 200);
			RunUntil(() => System.WarmedUp);
			Assert.Equal(TSimpleEegError.None, SimpleEegErrorSystem.GetSystemError(System));
			RunUntil(() => Seconds() > 2.05);

			Assert.Equal(TSimpleEegError.IndeterminateSignal, SimpleEegErrorSystem.GetReaderError(Reader));
			Assert.Equal(TSimpleEegError.SignalPoor, SimpleEegErrorSystem.GetSystemError(System));
			Assert.False(System.WarmedUp);
		}

		static double Sine(int n)
		{
			return Amplitude * Math.Sin(2 * Math.PI * 17 * n / SampleRate);
		}

		static double Gaussian(Random random)
		{
			return Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())) * Math.Cos(2 * Math.PI * random.NextDouble());
		}

		/// <summary>
		/// Writes the headset's sample file and connects to it as the game does, with the protocol
		/// settings the game uses.
		/// </summary>
		void Connect(int count, Func<int, double> microvolts, Func<int, int> poorSignal = null)
		{
			File.WriteAllLines(SampleFile, Enumerable.Range(0, count).Select(n =>
				microvolts(n).ToString("F2", CultureInfo.InvariantCulture)
				+ (poorSignal == null ? "" : " " + poorSignal(n))));
			Environment.SetEnvironmentVariable("SOLVIZA_EEG_FILE", SampleFile);

			CEegSystemSettings settings = new CEegSystemSettings();
			settings.FilterSettings.Add(new CEegFilterSettings { Channel = 0, LowFreq = 13, HighFreq = 21, TrainingGoal = TEegRangeComparison.Inside });
			settings.FilterSettings.Add(new CEegFilterSettings { Channel = 0, LowFreq = 21, HighFreq = 33, TrainingGoal = TEegRangeComparison.Inside });
			settings.ChannelSettings.Add(new CEegChannelSettings
			{
				EyeBlinkSensitivity = TArtifactSensitivity.High,
				EyeMovementSensitivity = TArtifactSensitivity.High,
				FacialActivitySensitivity = TArtifactSensitivity.High,
			});

			Reader = new CEegReader(new Android.Content.Context());
			Reader.StateChanged += (sender, e) =>
			{
				if (Reader.State == TEegReaderState.Connecting)
					Reader.ApplyDeviceConfig(Reader.DeviceInfo.DefaultDeviceConfig);
			};
			Reader.Init(Reader.DetectEegAdapters().Single());
			Reader.Connect();
			System = new CEegSystem(Reader, settings, true);
		}

		/// <summary>
		/// Runs game frames, noting the system's error at each, until the condition holds.
		/// </summary>
		void RunUntil(Func<bool> condition)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
				Thread.Sleep(10);
				Reader.ProcessEvents();
				System.Update();
				Errors.Add((Seconds(), SimpleEegErrorSystem.GetSystemError(System)));
			}
		}

		/// <summary>
		/// Seconds of the sample file the reader has received.
		/// </summary>
		double Seconds()
		{
			return (double)Reader.SampleCount / SampleRate;
		}

		TSimpleEegError[] ErrorsBetween(double from, double to)
		{
			return Errors.Where(e => e.Seconds >= from && e.Seconds < to).Select(e => e.Error).Distinct().ToArray();
		}
	}
}
