/*
 * Tracks whether files on disk changed since they were last recorded, using the FileChanges table,
 * which stores a path, a modify date and a size. MarkAsUnmodified records the current date and
 * size as the baseline. MarkAsModified deletes that record, so the next IsFileModified call
 * reports the file as changed. IsFileModified compares the file on disk with the stored record.
 * Paths are trimmed and lowercased before they serve as the key. One shared instance is created
 * lazily by Current, and the per-file methods lock on it.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Helper;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;
using Zeta.EnterpriseLibrary.Logging;

namespace Caldedex.Vap.Runtime.BusinessLogic
{
	public class FileChangesManager
	{
		private static FileChangesManager _current;
		public static FileChangesManager Current
		{
			get
			{
				// Locking on the type lets only one thread create the shared instance.
				lock (typeof(FileChangesManager))
				{
					if (_current == null)
					{
						_current = new FileChangesManager();
					}

					return _current;
				}
			}
		}

		/// <summary>
		/// DateOld, SizeOld and the current values are filled only when a record exists and the
		/// file is found.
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
				return String.Format("Modified: {0}, file: '{1}', message: '{2}', current file date: '{3}', current file size: '{4}', old file date: '{5}', old file size: '{6}'.",
					this.Modified, this.FilePath, this.Message, this.DateCurrent, this.SizeCurrent, this.DateOld, this.SizeOld);
			}
		}

		public void ClearAll()
		{
			Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM [FileChanges]");
		}

		public void ClearNonPreview()
		{
			// The pattern has % on both sides, so every record whose path contains the preview
			// folder path anywhere is kept, and all others are deleted.
			Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM [FileChanges] WHERE [FullPath] NOT LIKE @Pattern",
				Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@Pattern", "%" + Host.Current.Settings.ArticleImagePreviewFolderPath + "%")));
		}

		public bool IsFileModified(String fullPath)
		{
			FileChangeInfo info;

			return IsFileModified(fullPath, out info);
		}

		public bool IsFileModified(String fullPath, out FileChangeInfo info)
		{
			info = new FileChangeInfo();
			// FilePath keeps the path as it was passed, before it is normalized.
			info.FilePath = fullPath;

			lock (this)
			{
				fullPath = UnifyPath(fullPath);

				// A missing file counts as not modified.
				if (FileHelper.SafeFileExists(fullPath) == false)
				{
					info.Message = "File does not exists.";
					info.Modified = false;

					return info.Modified;
				}

				DataRow row = Host.Current.DataQuerier.ExecuteRow("SELECT * FROM [FileChanges] WHERE [FullPath]=@Path",
					Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@Path", fullPath)));

				// A file that was never marked, or was marked as modified, has no record and so
				// counts as changed.
				if (row == null)
				{
					info.Message = "No change record for file in database found.";
					info.Modified = true;

					return info.Modified;
				}

				DateTime currentModifyDate = System.IO.File.GetLastWriteTime(fullPath);
				long currentFileSize = GetFileSize(fullPath);

				DateTime oldModifyDate = Convert.ToDateTime(row["ModifyDate"]);
				// Converted through Int64, so stored sizes above int.MaxValue are read as they are.
				long oldFilesize = Convert.ToInt64(row["Filesize"]);

				info.DateCurrent = currentModifyDate;
				info.SizeCurrent = currentFileSize;

				info.DateOld = oldModifyDate;
				info.SizeOld = oldFilesize;

				// Size is checked first, and any difference in size means the file is modified.
				if (currentFileSize != oldFilesize)
				{
					info.Message = "The current file size differs from the recorded file size.";
					info.Modified = true;

					return info.Modified;
				}

				// A date counts only when it is newer than the stored one by more than five
				// seconds, so a date that is older or equal leaves the file unmodified.
				if (IsOneNewerThanTwo(currentModifyDate, oldModifyDate))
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

		public void MarkAsModified(String fullPath)
		{
			lock (this)
			{
				fullPath = UnifyPath(fullPath);

				Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM [FileChanges] WHERE [FullPath]=@Path",
					Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@Path", fullPath)));
			}
		}

		public void MarkAsUnmodified(String fullPath)
		{
			lock (this)
			{
				LogCentral.Current.LogInfo(String.Format("Marking file '{0}' as unmodified.", fullPath));

				fullPath = UnifyPath(fullPath);

				// A file that does not exist is skipped, and no record is written for it.
				if (FileHelper.SafeFileExists(fullPath) == false)
					return;

				using (IAdoNetUpdater updater = Host.Current.DataQuerier.CreateUpdater())
				{
					updater.Open("SELECT * FROM [FileChanges] WHERE [FullPath]=@Path",
									 Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@Path", fullPath)));

					// The record for this path is updated, or a new one is added, with the current
					// date and size as the new baseline.
					DataRow row = updater.CheckGetOrAddNewRow();

					row["FullPath"] = fullPath;
					row["ModifyDate"] = System.IO.File.GetLastWriteTime(fullPath);
					row["FileSize"] = GetFileSize(fullPath);
					row["EntryCreateDate"] = DateTime.Now;

					updater.Update();
				}
			}
		}

		/// <summary>
		/// A null path becomes an empty string, and "  C:\Data\A.TXT " becomes "c:\data\a.txt".
		/// </summary>
		private static string UnifyPath(String fullPath)
		{
			if (fullPath == null)
				return String.Empty;

			return fullPath.Trim().ToLower();
		}

		private static long GetFileSize(string fullPath)
		{
			// The file is opened to read its length, so an exception from OpenRead reaches the
			// caller.
			using (System.IO.FileStream stream = System.IO.File.OpenRead(fullPath))
			{
				return stream.Length;
			}
		}

		private static bool IsOneNewerThanTwo(DateTime one, DateTime two)
		{
			// With two at 10:00:00, one at 10:00:06 gives 6 seconds and returns true. At 10:00:05
			// it gives exactly 5 and returns false, and any negative difference also returns
			// false.
			if ((one - two).TotalSeconds > 5)
				return true;

			return false;
		}
	}
}
