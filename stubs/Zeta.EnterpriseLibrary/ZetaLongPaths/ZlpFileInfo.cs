// Replacement of ZetaLongPaths' ZlpFileInfo (not served), written from its callers in this tree; not the original code.
using System.IO;

namespace ZetaLongPaths
{
	/// <summary>
	/// A file by its full path.
	/// </summary>
	public class ZlpFileInfo
	{
		public ZlpFileInfo(string path)
		{
			FullName = Path.GetFullPath(path);
		}

		public string FullName { get; }
	}
}
