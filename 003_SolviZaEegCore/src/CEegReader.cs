using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Android.Bluetooth;
using Android.Content;

namespace SolviZa.EegCore
{
	/// <summary>
	/// Reads the single-channel Bluetooth EEG headset. A reading thread only receives the socket's
	/// bytes; ProcessEvents, on the game thread, parses them into samples in microvolts, moves the
	/// state on and raises StateChanged. Signal systems pull the samples from here.
	/// </summary>
	public class CEegReader : IDisposable
	{
		/// <summary>
		/// Raw samples a second the headset streams.
		/// </summary>
		internal const int SampleRate = 512;
		/// <summary>
		/// Microvolts per raw count, from the headset's published conversion: 1.8 V over 4096 steps,
		/// amplifier gain 2000.
		/// </summary>
		internal const double MicrovoltsPerCount = 1.8 / 4096 / 2000 * 1e6;
		/// <summary>
		/// Samples kept for the signal systems: 8 seconds, far more than one frame brings.
		/// </summary>
		internal const int BufferLength = 8 * SampleRate;
		/// <summary>
		/// The headset's poor-signal value for no contact at all; it stands until the first report.
		/// </summary>
		internal const int PoorSignalOffHead = 200;
		/// <summary>
		/// The Bluetooth serial port profile the headset streams on.
		/// </summary>
		static readonly Java.Util.UUID SerialPortUuid = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

		public event EventHandler StateChanged;

		public TEegReaderState State { get { return _State; } }
		TEegReaderState _State = TEegReaderState.UnInitialized;

		public bool IsInitialized { get { return State != TEegReaderState.UnInitialized; } }

		/// <summary>
		/// True from Connect until Disconnect, whether or not the headset streams yet.
		/// </summary>
		public bool IsConnected { get { return _IsConnected; } }
		bool _IsConnected;

		public CEegAdapter Adapter { get { return _Adapter; } }
		CEegAdapter _Adapter;

		public CEegDeviceInfo DeviceInfo { get; } = new CEegDeviceInfo();

		/// <summary>
		/// The headset's last poor-signal report: 0 is good contact, 200 off the head.
		/// </summary>
		internal int PoorSignal = PoorSignalOffHead;
		/// <summary>
		/// Samples received so far; sample i is kept until BufferLength more have come.
		/// </summary>
		internal long SampleCount;
		readonly float[] Samples = new float[BufferLength];

		readonly CPacketParser Parser;

		// Shared with the reading thread, under Lock.
		readonly object Lock = new object();
		List<byte[]> Received = new List<byte[]>();
		bool SocketOpened;
		bool SocketLost;

		BluetoothSocket Socket;
		Thread ReadThread;

		/// <summary>
		/// The context the reader runs in; Bluetooth needs nothing from it.
		/// </summary>
		public CEegReader(Context context_)
		{
			Parser = new CPacketParser(OnPoorSignal, OnRawValue);
		}

		public void Dispose()
		{
			if (IsConnected)
				Disconnect();
			if (IsInitialized)
				Uninit();
		}

		/// <summary>
		/// The bonded headsets; empty when the tablet has no Bluetooth.
		/// </summary>
		public ReadOnlyCollection<CEegAdapter> DetectEegAdapters()
		{
			List<CEegAdapter> adapters = new List<CEegAdapter>();
			BluetoothAdapter bluetooth = BluetoothAdapter.DefaultAdapter;
			if (bluetooth != null)
			{
				foreach (BluetoothDevice device in bluetooth.BondedDevices)
				{
					if (device.Name != null && device.Name.StartsWith("MindWave"))
						adapters.Add(new CEegAdapter(TDetectedEegDeviceType.MindWaveMobile, device));
				}
			}
			return adapters.AsReadOnly();
		}

		public void Init(CEegAdapter adapter)
		{
			_Adapter = adapter;
			SetState(TEegReaderState.Initializing);
		}

		/// <summary>
		/// Starts the reading thread, which opens the socket; ProcessEvents follows it from there.
		/// </summary>
		public void Connect()
		{
			PoorSignal = PoorSignalOffHead;
			SocketOpened = false;
			SocketLost = false;
			Socket = Adapter.Device.CreateRfcommSocketToServiceRecord(SerialPortUuid);
			ReadThread = new Thread(Read);
			ReadThread.IsBackground = true;
			ReadThread.Start(Socket);
			_IsConnected = true;
		}

		/// <summary>
		/// Closes the socket, which ends the reading thread at once.
		/// </summary>
		public void Disconnect()
		{
			Socket.Close();
			ReadThread.Join();
			Socket = null;
			ReadThread = null;
			lock (Lock)
				Received.Clear();
			_IsConnected = false;
			SetState(TEegReaderState.Initializing);
		}

		public void Uninit()
		{
			_Adapter = null;
			SetState(TEegReaderState.UnInitialized);
		}

		public void ApplyDeviceConfig(CEegDeviceConfig config)
		{
			if (State == TEegReaderState.Connecting)
				SetState(TEegReaderState.Configuring_Device);
		}

		/// <summary>
		/// Takes what the reading thread received: an open socket moves Initializing to Connecting,
		/// the first sample after that moves Configuring_Device to Connected, and a lost socket goes
		/// back to Initializing.
		/// </summary>
		public void ProcessEvents()
		{
			List<byte[]> received = new List<byte[]>();
			bool opening, lost;
			lock (Lock)
			{
				lost = SocketLost;
				opening = SocketOpened && !lost && State == TEegReaderState.Initializing;
				// The call that sees the socket open only starts the handshake; the stream is read
				// from the next call on.
				if (!opening)
				{
					received = Received;
					Received = new List<byte[]>();
				}
			}

			if (opening)
				SetState(TEegReaderState.Connecting);
			foreach (byte[] bytes in received)
				Parser.Parse(bytes);
			if (lost)
				SetState(TEegReaderState.Initializing);
		}

		internal float GetSample(long index)
		{
			return Samples[index % BufferLength];
		}

		void OnPoorSignal(int value)
		{
			PoorSignal = value;
		}

		void OnRawValue(short raw)
		{
			Samples[SampleCount % BufferLength] = (float)(raw * MicrovoltsPerCount);
			SampleCount++;
			if (State == TEegReaderState.Configuring_Device)
				SetState(TEegReaderState.Connected);
		}

		void SetState(TEegReaderState state)
		{
			if (state == _State)
				return;
			_State = state;
			if (StateChanged != null)
				StateChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The reading thread: opens the socket, then queues what arrives until the socket closes
		/// or fails.
		/// </summary>
		void Read(object socket_)
		{
			BluetoothSocket socket = (BluetoothSocket)socket_;
			try
			{
				socket.Connect();
				lock (Lock)
					SocketOpened = true;
				byte[] buffer = new byte[1024];
				while (true)
				{
					int count = socket.InputStream.Read(buffer, 0, buffer.Length);
					if (count <= 0)
						break;
					byte[] bytes = new byte[count];
					Array.Copy(buffer, bytes, count);
					lock (Lock)
						Received.Add(bytes);
				}
			}
			catch (Exception)
			{
				// Out of reach, closed by Disconnect or lost: all end the same way.
			}
			lock (Lock)
				SocketLost = true;
		}
	}
}
