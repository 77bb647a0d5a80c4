using System;
using System.Numerics;

namespace SolviZa.EegCore
{
	/// <summary>
	/// An 8-pole Butterworth band-pass filter (a 4th-order low-pass prototype moved to the band by
	/// the bilinear transform), run as four second-order sections, with unit gain at the band's
	/// centre.
	/// </summary>
	internal class CBandPassFilter
	{
		const int Order = 4;

		// Section i: y = x - x[-2] - A1[i] y[-1] - A2[i] y[-2], in transposed direct form.
		readonly double[] A1 = new double[Order];
		readonly double[] A2 = new double[Order];
		readonly double[] State1 = new double[Order];
		readonly double[] State2 = new double[Order];
		readonly double Gain;

		public CBandPassFilter(double lowFreq, double highFreq)
		{
			double fs = CEegReader.SampleRate;
			double low = 2 * fs * Math.Tan(Math.PI * lowFreq / fs);
			double high = 2 * fs * Math.Tan(Math.PI * highFreq / fs);
			double centreSquared = low * high;
			double halfWidth = (high - low) / 2;

			// Each prototype pole p gives the two band-pass poles s with s² - 2 p halfWidth s +
			// centre² = 0; their product is real, so one lies in the upper half plane and makes a
			// section with its conjugate.
			int section = 0;
			for (int k = 0; k < Order; k++)
			{
				Complex p = Complex.FromPolarCoordinates(1, Math.PI * (2 * k + Order + 1) / (2 * Order)) * halfWidth;
				Complex root = Complex.Sqrt(p * p - centreSquared);
				Complex s = (p + root).Imaginary > 0 ? p + root : p - root;
				Complex z = (2 * fs + s) / (2 * fs - s);
				A1[section] = -2 * z.Real;
				A2[section] = z.Magnitude * z.Magnitude;
				section++;
			}

			Complex centre = Complex.FromPolarCoordinates(1, -2 * Math.Atan(Math.Sqrt(centreSquared) / (2 * fs)));
			Complex response = 1;
			for (int i = 0; i < Order; i++)
				response *= (1 - centre * centre) / (1 + A1[i] * centre + A2[i] * centre * centre);
			Gain = 1 / response.Magnitude;
		}

		public double Process(double x)
		{
			double y = x * Gain;
			for (int i = 0; i < Order; i++)
			{
				double input = y;
				y = input + State1[i];
				State1[i] = State2[i] - A1[i] * y;
				State2[i] = -input - A2[i] * y;
			}
			return y;
		}

		public void Reset()
		{
			Array.Clear(State1);
			Array.Clear(State2);
		}
	}
}
