/*
 * Tracks whether files on disk have changed since they were last recorded, keeping each file's
 * last-write time and size in the FileChanges table under a trimmed, lower-cased path.
 * MarkAsUnmodified takes a snapshot of the current date and size, and IsFileModified compares the
 * file against that snapshot. MarkAsModified deletes the row, so the next check reports the file
 * as modified. ClearAll and ClearNonPreview remove rows in bulk. StrokeVolume is a small value,
 * text and URL holder whose equality depends on Text alone.
 */
using System;
using System.Data;
using System.Data.Common;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;

namespace Caldedex.Vap.Runtime.DAL.Managers
{
	public class FileChangesManager
	{
		static private FileChangesManager _current;
		private readonly IVapHost _appHost;

		public FileChangesManager(IVapHost appHost)
		{
			_appHost = appHost;
		}


		public void ClearAll()
		{
			_appHost.DataQuerier.ExecuteNonQuery($"DELETE FROM [FileChanges]");
		}

		public void ClearNonPreview()
		{
			// The LIKE pattern has % on both sides, so any row whose path contains the preview
			// folder path anywhere is kept.
			_appHost.DataQuerier.ExecuteNonQuery($"DELETE FROM [FileChanges] WHERE [FullPath] NOT LIKE '%{EscapeSql(_appHost.Settings.ArticleImagePreviewFolderPath)}%'");
		}

		public bool IsFileModified(string fullPath)
		{
			FileChangeInfo fileChangeInfo;
			return IsFileModified(fullPath, out fileChangeInfo);
		}

		public bool IsFileModified(string fullPath, out FileChangeInfo info)
		{
			// Each check or mark method locks the instance, so on one manager these operations run
			// one at a time.
			lock (this)
			{
				// FileChangeInfo is filled before normalization, so FilePath keeps the caller's
				// original spelling of the path.
				info = new FileChangeInfo()
				{
					FilePath = fullPath
				};
				// The path must be normalized exactly as MarkAsUnmodified stored it, or the lookup
				// below finds no row.
				fullPath = UnifyPath(fullPath);
				if (!Caldedex.Vap.Runtime.BLL.Helper.FileHelper.SafeFileExists(fullPath))
				{
					info.Message = "File does not exists.";
					info.Modified = false;
					return info.Modified;
				}
				DataRow rowFromDb = _appHost.DataQuerier.ExecuteRow($"SELECT * FROM [FileChanges] WHERE [FullPath]='{EscapeSql(fullPath)}'");
				// With no row, the file was never marked unmodified or was marked modified since,
				// so it counts as changed.
				if (rowFromDb == null)
				{
					info.Message = "No change record for file in database found.";
					info.Modified = true;
					return info.Modified;
				}
				DateTime dateCurrent = System.IO.File.GetLastWriteTime(fullPath);
				long sizeCurrent = GetFileSize(fullPath);
				DateTime dateOld = Convert.ToDateTime(rowFromDb["ModifyDate"]);
				long sizeOld = Convert.ToInt32(rowFromDb["Filesize"]);
				info.DateCurrent = dateCurrent;
				info.SizeCurrent = sizeCurrent;
				info.DateOld = dateOld;
				info.SizeOld = sizeOld;
				if (sizeCurrent != sizeOld)
				{
					info.Message = "The current file size differs from the recorded file size.";
					info.Modified = true;
					return info.Modified;
				}
				// The size comparison runs first, so a size change is reported even if the date
				// also moved.
				if (IsOneNewerThanTwo(dateCurrent, dateOld))
				{
					info.Message = "The current file date is newer than the recorded file date.";
					info.Modified = true;
					return info.Modified;
				}
				info.Message = "The current file size and date equals the recorded file size and date.";
				info.Modified = false;
				return info.Modified;
			}
		}

		public void MarkAsModified(string fullPath)
		{
			lock (this)
			{
				// normalize path
				fullPath = UnifyPath(fullPath);
				// Removing the row is the whole marking step: IsFileModified then finds no record
				// and returns true.
				_appHost.DataQuerier.ExecuteNonQuery($"DELETE FROM [FileChanges] WHERE [FullPath]='{EscapeSql(fullPath)}'");
			}
		}

		public void MarkAsUnmodified(string fullPath)
		{
			lock (this)
			{
				_appHost.Loggger.LogInfo($"Marking file '{fullPath}' as unmodified.");
				// normalize path
				fullPath = UnifyPath(fullPath);

				// For a missing file nothing is written, and any existing row stays as it was.
				if (!Caldedex.Vap.Runtime.BLL.Helper.FileHelper.SafeFileExists(fullPath))
				{
					return;
				}

				using (IAdoNetUpdater updater = _appHost.DataQuerier.CreateUpdater())
				{
					updater.Open(
						"SELECT * FROM [FileChanges] WHERE [FullPath]=@Path", _appHost.DataQuerier.CreateParameterCollection(_appHost.DataQuerier.CreateParameter("@Path", fullPath)));

					DataRow row = updater.CheckGetOrAddNewRow();
					row["FullPath"] = fullPath;
					row["ModifyDate"] = System.IO.File.GetLastWriteTime(fullPath);
					row["FileSize"] = GetFileSize(fullPath);
					row["EntryCreateDate"] = DateTime.Now;

					updater.Update();
				}
			}
		}

		private static string UnifyPath(string fullPath)
		{
			if (fullPath == null)
				return string.Empty;
			// "C:\Data\A.TXT " and "c:\data\a.txt" map to the same key, and null maps to an empty
			// string.
			fullPath = fullPath.Trim().ToLower();
			return fullPath;
		}

		private static string EscapeSql(string value)
		{
			// Doubling quotes turns "o'neil.txt" into "o''neil.txt" inside the SQL literal, and
			// null stays null.
			return value?.Replace("'", "''");
		}

		private static long GetFileSize(string fullPath)
		{
			// The size is read by opening the file, which throws if the file cannot be opened.
			using (System.IO.FileStream fs = System.IO.File.OpenRead(fullPath))
			{
				return fs.Length;
			}
		}

		private static bool IsOneNewerThanTwo(DateTime one, DateTime two)
		{
			// Only a gap of more than 5 seconds counts: current 10:00:06 against recorded 10:00:00
			// is newer, 10:00:05 is not, and an older current date never is.
			if ((one - two).TotalSeconds > 5.0)
				return true;
			return false;
		}
		/// <summary>
		/// DateCurrent, SizeCurrent, DateOld and SizeOld are set only when a record row was found.
		/// </summary>
		public class FileChangeInfo
		{
			public string FilePath;
			public bool Modified;
			public string Message;
			public DateTime DateCurrent;
			public long SizeCurrent;
			public DateTime DateOld;
			public long SizeOld;

			public override string ToString()
			{
				return
					$"Modified: {this.Modified}, file: '{this.FilePath}', message: '{this.Message}', current file date: '{this.DateCurrent}', current file size: '{this.SizeCurrent}', old file date: '{this.DateOld}', old file size: '{this.SizeOld}'.";
			}
		}
	}
}

namespace Caldedex.Vap.Runtime.DAL.Objects
{
	public class StrokeVolume
	{
		public StrokeVolume(decimal value, string text, string url)
		{
			this.Text = text;
			this.Url = url;
			this.Value = value;
		}
		public decimal Value { get; set; }

		public string Text { get; set; }

		public string Url { get; set; }

		public object Tag { get; set; }

		/// <summary>
		/// Equality and the hash use Text alone, so two instances with different Value, Url or Tag
		/// still compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var strokeVolume = obj as StrokeVolume;
			return strokeVolume != null && strokeVolume.Text.Equals(this.Text);
		}

		public override int GetHashCode()
		{
			return this.Text.GetHashCode();
		}
	}
}
