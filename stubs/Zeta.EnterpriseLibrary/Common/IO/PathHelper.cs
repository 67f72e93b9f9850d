// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System.IO;
using System.Linq;
using ZetaLongPaths;

namespace Zeta.EnterpriseLibrary.Common.IO
{
	public static class PathHelper
	{
		/// <summary>
		/// Joins file system path parts; null or empty parts are skipped.
		/// </summary>
		public static string Combine(params string[] parts)
		{
			return parts.Where(p => !string.IsNullOrEmpty(p)).Aggregate(string.Empty, (a, b) => a.Length == 0 ? b : Path.Combine(a, b.TrimStart('\\', '/')));
		}

		/// <summary>
		/// Joins virtual (URL) path parts with single forward slashes, e.g. "~/Data" + "Images".
		/// </summary>
		public static string CombineVirtual(params string[] parts)
		{
			return string.Join("/", parts.Where(p => !string.IsNullOrEmpty(p)).Select((p, i) =>
			{
				p = p.Replace('\\', '/');
				return i == 0 ? p.TrimEnd('/') : p.Trim('/');
			}));
		}

		public static string ConvertBackSlashsToForwardSlashs(string path)
		{
			return path?.Replace('\\', '/');
		}

		/// <summary>
		/// A new, not yet existing file in the temp folder with the given extension.
		/// </summary>
		public static ZlpFileInfo GetTempFileName(string extension)
		{
			string name = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + "." + extension.TrimStart('.'));
			return new ZlpFileInfo(name);
		}
	}
}
