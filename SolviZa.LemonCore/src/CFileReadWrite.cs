/*
 * Reads and writes a binary file kept in the user's Personal folder, one value at a time. Each
 * file starts with a fixed format GUID and an int version; BeginWrite writes that header and
 * BeginRead checks it, and after that the caller must read values back in the same order and with
 * the same types as they were written. _State guards the sequence: a read or write is only
 * accepted in the matching state, and EndReadWrite closes the stream and returns to None so
 * another session can begin. Numbers go through BitConverter, so byte order is that of the running
 * machine.
 */
using System;
using System.IO;
using System.Text;

namespace SolviZa.LemonCore
{
    class CFileReadWrite : IDisposable
    {
        // File Format
        //  - File Header
        //  - ... FormatVersion specific format

        // Types
        private enum TFormatVersion
        {
            // Latest format.
            Ver_1000 = 1000,

            /// <summary>
            /// Latest is the version written into new files; OldestSuppported is the lowest version
            /// BeginRead accepts.
            /// </summary>
            Latest = TFormatVersion.Ver_1000,
            OldestSuppported = TFormatVersion.Ver_1000,
        }

        // Format constants
        private readonly Guid FORMAT_ID = new Guid("2DD2B6B9-672E-4AA8-AF52-5F0E382532EB");
        /// <summary>
        /// Always 16, the byte length of a Guid.
        /// </summary>
        private readonly int SIZEOF_GUID = Guid.NewGuid().ToByteArray().Length;

        // Members
        private TFileReadWriteState _State;
        private string FilePath;
        private FileStream FileStream;

        // Access
        public TFileReadWriteState State { get { return _State; } }

        public CFileReadWrite(string fileName)
        {
            string dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.FilePath = Path.Combine(dataFolder, fileName);
        }
        public void Dispose()
        {
            SolviZa.ScenarioFrameworkCore.SafeDispose.Dispose(ref this.FileStream);
        }

        
        public bool BeginRead()
        {
            // A read can only start from None, so EndReadWrite must follow any earlier read or
            // write session.
            if (this.State != TFileReadWriteState.None)
            {
                throw new System.Exception("Cannot begin reading while : " + this.State.ToString());
            }

            if (!File.Exists(this.FilePath))
            {
                // A missing file is reported as false rather than thrown; the state stays None and
                // nothing is opened.
                return false;
            }

            // From here the state is Reading and the stream is open, so if a header check below
            // throws, both stay set until EndReadWrite or Dispose.
            this._State = TFileReadWriteState.Reading;
            this.FileStream = new FileStream(this.FilePath, FileMode.Open);

            Guid formatID = this.ReadGuid();
            if (formatID != this.FORMAT_ID)
            {
                throw new System.Exception("Invalid file format!");
            }

            int formatVerInt = this.ReadInt();
            TFormatVersion formatVersion = (TFormatVersion)formatVerInt;

            this.BaptizeFormat(formatVersion);

            // On success the stream sits just past the 20-byte header (16-byte GUID plus 4-byte
            // version), at the first value the caller wrote.
            return true;
        }
        private void BaptizeFormat(TFormatVersion readFormatVersion)
        {
            // Only versions below the oldest supported one are refused here.
            if (readFormatVersion < TFormatVersion.OldestSuppported)
            {
                System.Exception ex = new System.Exception("File format no longer supported.");
                throw ex;
            }
        }

        public void BeginWrite()
        {
            if (this.State != TFileReadWriteState.None)
            {
                throw new System.Exception("Cannot begin writting while: " + this.State.ToString());
            }

            this._State = TFileReadWriteState.Writing;
            // Create truncates, so a shorter write leaves no old trailing bytes from a longer
            // previous file.
            this.FileStream = new FileStream(this.FilePath, FileMode.Create);

            this.WriteGuid(FORMAT_ID);
            // The header is written first, so every file this class produces can pass BeginRead's
            // checks.
            this.WriteInt((int)TFormatVersion.Latest);
        }

        public void EndReadWrite()
        {
            SolviZa.ScenarioFrameworkCore.SafeDispose.Dispose(ref this.FileStream);

            // Resets the state even if no stream was open, so it also ends a session cleanly after
            // a failed header check.
            this._State = TFileReadWriteState.None;
        }

        // Actual reading and writing.
        private void ReadBytes(byte[] buffer)
        {
            if(this.State != TFileReadWriteState.Reading)
            {
                throw new System.Exception("Cannot read bytes while in file state: " + this.State.ToString());
            }
            // A file that ends before the buffer is full is refused rather than read as zeros.
            if (this.FileStream.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new System.Exception("Unexpected end of file.");
            }
        }
        private void WriteBytes(byte[] value)
        {
            if(this.State != TFileReadWriteState.Writing)
            {
                throw new System.Exception("Cannot write bytes while in file state: " + this.State.ToString());
            }
            this.FileStream.Write(value, 0, value.Length);
        }

        // int
        public int ReadInt()
        {
            byte[] buffer = new byte[sizeof(int)];
            this.ReadBytes(buffer);

            return BitConverter.ToInt32(buffer, 0);
        }
        public void WriteInt(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            this.WriteBytes(bytes);
        }
        // double
        public double ReadDouble()
        {
            byte[] buffer = new byte[sizeof(double)];
            this.ReadBytes(buffer);

            return BitConverter.ToDouble(buffer, 0);
        }
        public void WriteDouble(double value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            this.WriteBytes(bytes);
        }
        // float
        public float ReadFloat()
        {
            byte[] buffer = new byte[sizeof(float)];
            this.ReadBytes(buffer);

            return BitConverter.ToSingle(buffer, 0);
        }
        public void WriteFloat(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            this.WriteBytes(bytes);
        }
        // bool
        public bool ReadBool()
        {
            // One byte, matching what BitConverter.GetBytes(bool) writes; any nonzero byte reads
            // as true.
            byte[] buffer = new byte[1];
            this.ReadBytes(buffer);

            return BitConverter.ToBoolean(buffer, 0);
        }
        public void WriteBool(bool value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            this.WriteBytes(bytes);
        }
        // string
        public string ReadString()
        {
            // The length prefix counts bytes, not characters: "abc" is written as the int 6
            // followed by 6 UTF-16 bytes, 10 bytes in all.
            int sizeInBytes = this.ReadInt();
            byte[] buffer = new byte[sizeInBytes];
            this.ReadBytes(buffer);

            return System.Text.Encoding.Unicode.GetString(buffer);
        }
        public void WriteString(string value)
        {
            byte[] strBytes = System.Text.Encoding.Unicode.GetBytes(value);
            this.WriteInt(strBytes.Length);
            this.WriteBytes(strBytes);
        }
        // Guid
        public Guid ReadGuid()
        {
            byte[] buffer = new byte[this.SIZEOF_GUID];
            this.ReadBytes(buffer);

            return new Guid(buffer);
        }
        public void WriteGuid(Guid value)
        {
            byte[] bytes = value.ToByteArray();
            this.WriteBytes(bytes);
        }

        // Special types
        // byte[]
        public byte[] ReadBlob()
        {
            // A blob is an int byte count followed by that many raw bytes; a count of 0 reads back
            // as an empty array.
            int sizeBytes = ReadInt();

            byte[] buffer = new byte[sizeBytes];
            this.ReadBytes(buffer);

            return buffer;
        }
        public void WriteBlob(byte[] value)
        {
            this.WriteInt(value.Length);
            this.WriteBytes(value);
        }
        // DateTime
        public DateTime ReadDateTime()
        {
            // Eight bytes, the size of the long produced by DateTime.ToBinary, which also carries
            // the value's Kind.
            byte[] buffer = new byte[8];
            this.ReadBytes(buffer);
            long timeValue = BitConverter.ToInt64(buffer, 0);

            return DateTime.FromBinary(timeValue);
        }
        public void WriteDateTime(DateTime value)
        {
            long timeValue = value.ToBinary();
            byte[] bytes = BitConverter.GetBytes(timeValue);
            this.WriteBytes(bytes);
        }
    }
}
