namespace SolviZa.EegCore
{
	/// <summary>
	/// What a reader knows of its headset.
	/// </summary>
	public class CEegDeviceInfo
	{
		public CEegDeviceConfig DefaultDeviceConfig { get; } = new CEegDeviceConfig();
	}
}
