// Stand-in for Android.Bluetooth and Java.Util.UUID (Mono.Android): the tablet's Bluetooth with
// its one bonded device, the EEG headset. The headset is present only while the setting
// SOLVIZA_EEG_FILE names a text file of samples (one a line, in microvolts, 512 a second, an
// optional second column the headset's poor-signal value 0..200). Its RFCOMM socket streams them,
// looping the file and paced in real time, as the headset's serial packets: sync 0xAA 0xAA,
// payload length, payload rows (raw value 0x80 for each sample, poor signal 0x02 once a second),
// checksum.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Android.Bluetooth
{
	public class BluetoothAdapter
	{
		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

		public ICollection<BluetoothDevice> BondedDevices
		{
			get
			{
				List<BluetoothDevice> devices = new List<BluetoothDevice>();
				if (BluetoothDevice.SampleFile() != null)
					devices.Add(new BluetoothDevice());
				return devices;
			}
		}
	}

	public class BluetoothDevice
	{
		/// <summary>
		/// The name the headset gives itself on Bluetooth.
		/// </summary>
		public string Name { get { return "MindWave Mobile"; } }

		public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
		{
			return new BluetoothSocket();
		}

		internal static string SampleFile()
		{
			string file = Environment.GetEnvironmentVariable("SOLVIZA_EEG_FILE");
			return string.IsNullOrEmpty(file) || !File.Exists(file) ? null : file;
		}
	}

	public class BluetoothSocket
	{
		readonly object Lock = new object();
		HeadsetStream Input;
		bool Closed;

		public Stream InputStream { get { return Input; } }

		/// <summary>
		/// Throws as Android does when the headset is out of reach or the socket was closed.
		/// </summary>
		public void Connect()
		{
			lock (Lock)
			{
				string file = BluetoothDevice.SampleFile();
				if (Closed || file == null)
					throw new IOException("read failed, socket might closed or timeout, read ret: -1");
				Input = new HeadsetStream(file);
			}
		}

		/// <summary>
		/// A read blocked on the stream ends with an IOException, as on Android.
		/// </summary>
		public void Close()
		{
			lock (Lock)
			{
				Closed = true;
				if (Input != null)
					Input.Close();
			}
		}
	}

	/// <summary>
	/// The headset's side of the socket: each sample of the file becomes a raw-value packet when
	/// its time comes; every 512th also carries the poor-signal row.
	/// </summary>
	class HeadsetStream : Stream
	{
		/// <summary>
		/// Microvolts per raw count, from the headset's published conversion: 1.8 V over 4096
		/// steps, amplifier gain 2000.
		/// </summary>
		const double MicrovoltsPerCount = 1.8 / 4096 / 2000 * 1e6;
		const int SampleRate = 512;

		readonly double[] Microvolts;
		readonly byte[] PoorSignal;
		readonly Queue<byte> Pending = new Queue<byte>();
		readonly Stopwatch Clock = Stopwatch.StartNew();
		readonly object Lock = new object();
		long Sent;
		bool Closed;

		public HeadsetStream(string file)
		{
			List<double> microvolts = new List<double>();
			List<byte> poorSignal = new List<byte>();
			foreach (string line in File.ReadAllLines(file))
			{
				string[] columns = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (columns.Length == 0)
					continue;
				microvolts.Add(double.Parse(columns[0], CultureInfo.InvariantCulture));
				poorSignal.Add(columns.Length > 1 ? byte.Parse(columns[1], CultureInfo.InvariantCulture) : (byte)0);
			}
			Microvolts = microvolts.ToArray();
			PoorSignal = poorSignal.ToArray();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			lock (Lock)
			{
				while (Pending.Count == 0)
				{
					if (Closed)
						throw new IOException("bt socket closed, read return: -1");
					long due = (long)(Clock.Elapsed.TotalSeconds * SampleRate);
					if (Sent < due)
					{
						for (; Sent < due; Sent++)
							AddPacket(Sent);
					}
					else
					{
						// About one sample's time; Close wakes the wait at once.
						Monitor.Wait(Lock, 2);
					}
				}
				int n = 0;
				for (; n < count && Pending.Count > 0; n++)
					buffer[offset + n] = Pending.Dequeue();
				return n;
			}
		}

		void AddPacket(long index)
		{
			int line = (int)(index % Microvolts.Length);
			List<byte> payload = new List<byte>(6);
			if (index % SampleRate == 0)
			{
				payload.Add(0x02);
				payload.Add(PoorSignal[line]);
			}
			short raw = (short)Math.Clamp(Math.Round(Microvolts[line] / MicrovoltsPerCount), short.MinValue, short.MaxValue);
			payload.Add(0x80);
			payload.Add(2);
			payload.Add((byte)(raw >> 8));
			payload.Add((byte)raw);

			Pending.Enqueue(0xAA);
			Pending.Enqueue(0xAA);
			Pending.Enqueue((byte)payload.Count);
			int sum = 0;
			foreach (byte b in payload)
			{
				Pending.Enqueue(b);
				sum += b;
			}
			Pending.Enqueue((byte)~sum);
		}

		protected override void Dispose(bool disposing)
		{
			lock (Lock)
			{
				Closed = true;
				Monitor.PulseAll(Lock);
			}
			base.Dispose(disposing);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
	}
}

namespace Java.Util
{
	public class UUID
	{
		readonly string Text;

		UUID(string text_)
		{
			Text = text_;
		}

		public static UUID FromString(string uuid)
		{
			return new UUID(uuid);
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
