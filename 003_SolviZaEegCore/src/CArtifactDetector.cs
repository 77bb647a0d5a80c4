using System;

namespace SolviZa.EegCore
{
	/// <summary>
	/// Finds artifacts on one channel, per its sensitivities: an eye blink as a large deflection
	/// at 1-10 Hz, an eye movement as a slow one at 0.3-3 Hz, facial muscle activity as
	/// broadband power at 70-120 Hz (above mains hum and the EEG bands). An artifact stays active
	/// for a while after it was last seen, as the training filters still ring with it.
	/// </summary>
	internal class CArtifactDetector
	{
		// Amplitudes in µV at High sensitivity.
		const double EyeBlinkLimit = 70;
		const double EyeMovementLimit = 50;
		const double FacialActivityLimit = 10;
		const int FacialWindowSamples = CEegReader.SampleRate / 8;
		const int HoldSamples = CEegReader.SampleRate / 2;

		readonly IConstEegChannelSettings Settings;
		readonly CBandPassFilter EyeBlinkBand = new CBandPassFilter(1, 10);
		readonly CBandPassFilter EyeMovementBand = new CBandPassFilter(0.3, 3);
		readonly CBandPassFilter FacialActivityBand = new CBandPassFilter(70, 120);
		readonly CAmplitudeMeter FacialActivityMeter = new CAmplitudeMeter(FacialWindowSamples);
		int HoldLeft;

		public bool Active { get { return HoldLeft > 0; } }

		public CArtifactDetector(IConstEegChannelSettings settings_)
		{
			Settings = settings_;
		}

		public void Add(double sample)
		{
			bool blink = Math.Abs(EyeBlinkBand.Process(sample)) > EyeBlinkLimit;
			bool eyeMovement = Math.Abs(EyeMovementBand.Process(sample)) > EyeMovementLimit;
			FacialActivityMeter.Add(FacialActivityBand.Process(sample));
			bool facialActivity = FacialActivityMeter.Amplitude > FacialActivityLimit;

			if ((blink && Settings.EyeBlinkSensitivity != TArtifactSensitivity.Off)
				|| (eyeMovement && Settings.EyeMovementSensitivity != TArtifactSensitivity.Off)
				|| (facialActivity && Settings.FacialActivitySensitivity != TArtifactSensitivity.Off))
				HoldLeft = HoldSamples;
			else if (HoldLeft > 0)
				HoldLeft--;
		}

		public void Reset()
		{
			EyeBlinkBand.Reset();
			EyeMovementBand.Reset();
			FacialActivityBand.Reset();
			FacialActivityMeter.Reset();
			HoldLeft = 0;
		}
	}
}
