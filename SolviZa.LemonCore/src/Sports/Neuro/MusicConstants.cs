/*
 * Five ascending volume fractions ending at 1.0, a 0.1 minimum coefficient, and a ChangeMs of
 * 1000.
 */
namespace SolviZa.LemonCore.Sports.Neuro
{
	static class MusicConstants
	{
		public static readonly double[] VolumePercents =
			new double[] { 0.1, 0.25, 0.45, 0.65, 1.0 };
		public const double MinVolumeCoeff = 0.1;

		public const int ChangeMs = 1000;
	}
}
