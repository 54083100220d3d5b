// Stand-in for the maker's framework (kairo.unity.io.RecordStore), written from its callers: each record is a file "<store>_<record>.dat" in the save folder.
using System.IO;

namespace kairo.unity.io
{
	/** The save folder is $PROGRAM_SAVE_DIR when set, else "save" in the working folder; records survive a restart. */
	public class RecordStore
	{
		private readonly int store_;
		private bool open_;

		private RecordStore(int store)
		{
			store_ = store;
			open_ = true;
		}

		private static string RecordPath(int store, int record)
		{
			string dir = System.Environment.GetEnvironmentVariable("PROGRAM_SAVE_DIR");
			if (string.IsNullOrEmpty(dir))
			{
				dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
			}
			return Path.Combine(dir, store + "_" + record + ".dat");
		}

		public static RecordStore OpenRecordStore(int store)
		{
			return new RecordStore(store);
		}

		/** Replaces the record with a copy of data (written to a temporary file first, so a failed write leaves the old record). */
		public void WriteRecord(int record, byte[] data)
		{
			if (!open_)
			{
				throw new IOException("record store " + store_ + " is closed");
			}
			string path = RecordPath(store_, record);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string tmp = path + ".tmp";
			File.WriteAllBytes(tmp, data);
			File.Move(tmp, path, true);
		}

		public void CloseRecordStore()
		{
			open_ = false;
		}

		/** The stored bytes, or null when the record does not exist. */
		public static byte[] ReadRecord(int store, int record)
		{
			string path = RecordPath(store, record);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}
	}
}
