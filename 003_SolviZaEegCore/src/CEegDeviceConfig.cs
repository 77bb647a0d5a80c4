namespace SolviZa.EegCore
{
	/// <summary>
	/// A headset configuration. The headset takes no settings: it always streams its raw samples
	/// at 512 a second, so applying a config only tells the reader the device is ready.
	/// </summary>
	public class CEegDeviceConfig
	{
	}
}
