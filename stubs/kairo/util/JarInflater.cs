// Stand-in for the maker's framework (JarInflater, reached through kairo.unity.util), written from its callers (RaceForm, ByteImage.Load): entries are files under a folder.
using System.IO;

namespace kairo.unity.util
{
	public class JarInflater
	{
		private readonly string folder_;

		public JarInflater(string folder)
		{
			folder_ = folder;
		}

		/** The entry's bytes, or null when absent. */
		public byte[] GetData(string name)
		{
			string path = Path.Combine(folder_, name);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/** The entry's size in bytes, or -1 when absent. */
		public long GetSize(string name)
		{
			FileInfo info = new FileInfo(Path.Combine(folder_, name));
			return info.Exists ? info.Length : -1L;
		}
	}
}
