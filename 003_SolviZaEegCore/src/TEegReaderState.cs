namespace SolviZa.EegCore
{
	/// <summary>
	/// Where a reader is on its way to a streaming headset: initialized with an adapter, the
	/// Bluetooth socket opening (Initializing), open and waiting for the device config
	/// (Connecting), configured and waiting for the first sample (Configuring_Device), then
	/// streaming (Connected). A lost socket drops it back to Initializing.
	/// </summary>
	public enum TEegReaderState
	{
		UnInitialized,
		Initializing,
		Connecting,
		Configuring_Device,
		Connected,
	}
}
