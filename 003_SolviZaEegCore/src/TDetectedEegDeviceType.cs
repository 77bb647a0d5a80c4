namespace SolviZa.EegCore
{
	/// <summary>
	/// The kind of headset an adapter leads to; Unknown stands for no preference.
	/// </summary>
	public enum TDetectedEegDeviceType
	{
		Unknown,
		Simulator,
		MindWaveMobile,
	}
}
