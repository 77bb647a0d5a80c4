/*
 * Keeps a data object in a single file that begins with a fixed GUID. Save writes that GUID and
 * then the fields from the CFileData base. Load reads them back, or calls Create when reading
 * cannot begin.
 */
using System;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore
{
	internal abstract class CFileBase : CFileData, IDisposable
	{
		private readonly Guid FileId;
		protected CFileReadWrite FileReadWrite;

		public CFileBase(string fileName, Guid fileId_, int latestVersion, params string[] fieldNames)
			: base(latestVersion, fieldNames)
		{
			FileId = fileId_;
			FileReadWrite = new CFileReadWrite(fileName);
		}

		public virtual void Dispose()
		{
			SafeDispose.Dispose(ref FileReadWrite);
		}

		public void Save()
		{
			FileReadWrite.BeginWrite();
			FileReadWrite.WriteGuid(FileId);
			Save(FileReadWrite);
			FileReadWrite.EndReadWrite();
		}

		public void Load()
		{
			if (!FileReadWrite.BeginRead())
			{
				// Create only fills in values here, so nothing is written to disk until Save is
				// called.
				Create();
				return;
			}

			Guid fileId = FileReadWrite.ReadGuid();
			// A file whose first GUID differs from this type's ID is rejected before any field is
			// read.
			if (fileId != FileId)
			{
				throw new Exception("Unexpected file ID.");
			}

			Load(FileReadWrite);
			FileReadWrite.EndReadWrite();
			// If the loaded data reports Baptized, on itself or any member, it is written back
			// straight away.
			if (Baptized || AnyMemberBaptized())
			{
				Save();
			}
		}
	}
}
