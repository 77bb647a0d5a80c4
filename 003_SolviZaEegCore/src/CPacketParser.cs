using System;

namespace SolviZa.EegCore
{
	/// <summary>
	/// Parses the headset's serial packets: sync bytes 0xAA 0xAA, a payload length up to 169, the
	/// payload, and a checksum that is the inverted low byte of the payload's sum. A packet whose
	/// checksum does not match is dropped. Of the payload's rows only poor signal (0x02, one byte)
	/// and raw value (0x80, a big-endian 16-bit signed count) are read.
	/// </summary>
	internal class CPacketParser
	{
		const byte Sync = 0xAA;
		const int MaxPayloadLength = 169;
		const byte ExtendedCode = 0x55;
		const byte PoorSignalCode = 0x02;
		const byte RawValueCode = 0x80;

		enum TStep { Sync, SecondSync, Length, Payload, Checksum }

		readonly Action<int> PoorSignalReceived;
		readonly Action<short> RawValueReceived;
		readonly byte[] Payload = new byte[MaxPayloadLength];
		TStep Step = TStep.Sync;
		int PayloadLength;
		int PayloadCount;

		public CPacketParser(Action<int> poorSignalReceived_, Action<short> rawValueReceived_)
		{
			PoorSignalReceived = poorSignalReceived_;
			RawValueReceived = rawValueReceived_;
		}

		/// <summary>
		/// Takes the next bytes of the stream; a packet may span calls.
		/// </summary>
		public void Parse(byte[] bytes)
		{
			foreach (byte b in bytes)
			{
				switch (Step)
				{
					case TStep.Sync:
						if (b == Sync)
							Step = TStep.SecondSync;
						break;
					case TStep.SecondSync:
						Step = (b == Sync) ? TStep.Length : TStep.Sync;
						break;
					case TStep.Length:
						// A further sync byte keeps the parser waiting for the length.
						if (b == Sync)
							break;
						if (b > MaxPayloadLength)
						{
							Step = TStep.Sync;
							break;
						}
						PayloadLength = b;
						PayloadCount = 0;
						Step = (PayloadLength == 0) ? TStep.Checksum : TStep.Payload;
						break;
					case TStep.Payload:
						Payload[PayloadCount++] = b;
						if (PayloadCount == PayloadLength)
							Step = TStep.Checksum;
						break;
					case TStep.Checksum:
						Step = TStep.Sync;
						int sum = 0;
						for (int i = 0; i < PayloadLength; i++)
							sum += Payload[i];
						if ((byte)~sum == b)
							ReadRows();
						break;
				}
			}
		}

		/// <summary>
		/// Each row: any number of extended-code bytes, a code, a value length for codes from 0x80
		/// on (one byte otherwise), the value. Rows with extended codes are skipped.
		/// </summary>
		void ReadRows()
		{
			int i = 0;
			while (i < PayloadLength)
			{
				int extendedLevel = 0;
				while (Payload[i] == ExtendedCode)
				{
					extendedLevel++;
					i++;
				}
				byte code = Payload[i++];
				int valueLength = (code >= 0x80) ? Payload[i++] : 1;
				if (extendedLevel == 0 && code == PoorSignalCode)
					PoorSignalReceived(Payload[i]);
				else if (extendedLevel == 0 && code == RawValueCode && valueLength == 2)
					RawValueReceived((short)((Payload[i] << 8) | Payload[i + 1]));
				i += valueLength;
			}
		}
	}
}
