using Android.Bluetooth;

namespace SolviZa.EegCore
{
	/// <summary>
	/// A bonded headset a reader can be initialized with.
	/// </summary>
	public class CEegAdapter
	{
		public TDetectedEegDeviceType DetectedDeviceType { get; }
		public string Name { get; }
		internal readonly BluetoothDevice Device;

		internal CEegAdapter(TDetectedEegDeviceType detectedDeviceType_, BluetoothDevice device_)
		{
			DetectedDeviceType = detectedDeviceType_;
			Device = device_;
			Name = device_.Name;
		}
	}
}
