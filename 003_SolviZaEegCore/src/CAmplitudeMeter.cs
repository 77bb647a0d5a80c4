using System;
using System.Linq;

namespace SolviZa.EegCore
{
	/// <summary>
	/// The amplitude of a band-passed signal over a sliding window: the RMS times √2, so a sine of
	/// amplitude A µV reads A.
	/// </summary>
	internal class CAmplitudeMeter
	{
		readonly double[] Squares;
		int Next;
		double Sum;

		public double Amplitude { get { return Math.Sqrt(2 * Math.Max(0, Sum) / Squares.Length); } }

		public CAmplitudeMeter(int windowSamples)
		{
			Squares = new double[windowSamples];
		}

		public void Add(double y)
		{
			Sum += y * y - Squares[Next];
			Squares[Next] = y * y;
			Next = (Next + 1) % Squares.Length;
			// The running sum is taken afresh once a window, so rounding never builds up.
			if (Next == 0)
				Sum = Squares.Sum();
		}

		public void Reset()
		{
			Array.Clear(Squares);
			Next = 0;
			Sum = 0;
		}
	}
}
