namespace SolviZa.EegCore
{
	/// <summary>
	/// The one error a player is shown. IndeterminateSignal is the reader's own view of a headset
	/// that doubts its contact; a signal system reports it as SignalPoor.
	/// </summary>
	public enum TSimpleEegError
	{
		None,
		DeviceDisconnected,
		SignalPoor,
		MuscleClenching,
		IndeterminateSignal,
	}
}
