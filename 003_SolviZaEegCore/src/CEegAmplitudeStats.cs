using System;

namespace SolviZa.EegCore
{
	/// <summary>
	/// Mean and standard deviation of a filter's amplitude over the samples added; 0 before any.
	/// </summary>
	public class CEegAmplitudeStats
	{
		long Count;
		double Sum;
		double SumOfSquares;

		public double AmplitudeMean { get { return Count == 0 ? 0 : Sum / Count; } }

		public double AmplitudeStdDev
		{
			get { return Count == 0 ? 0 : Math.Sqrt(Math.Max(0, SumOfSquares / Count - AmplitudeMean * AmplitudeMean)); }
		}

		internal void Add(double amplitude)
		{
			Count++;
			Sum += amplitude;
			SumOfSquares += amplitude * amplitude;
		}

		internal void Clear()
		{
			Count = 0;
			Sum = 0;
			SumOfSquares = 0;
		}

		internal CEegAmplitudeStats Copy()
		{
			return (CEegAmplitudeStats)MemberwiseClone();
		}
	}
}
