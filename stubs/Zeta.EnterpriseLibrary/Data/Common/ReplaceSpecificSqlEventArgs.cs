// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Data;
using System.Data.Common;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Zeta.EnterpriseLibrary.Data.Common
{
	public class ReplaceSpecificSqlEventArgs : EventArgs
	{
		public ReplaceSpecificSqlEventArgs(string sql)
		{
			Sql = sql;
		}

		public string Sql { get; set; }
	}

	/// <summary>
	/// The callers only ask for OleDb (Access); every other connection string counts as SQLite.
	/// </summary>
	public enum DatabaseType
	{
		SQLite,
		OleDb
	}

	/// <summary>
	/// What is known of a connection string: its database type and how that database writes booleans.
	/// </summary>
	public class ConnectionStringInfo
	{
		internal ConnectionStringInfo(SmartConnectionString connectionString)
		{
			string cs = connectionString?.ConnectionString ?? string.Empty;
			DatabaseType = cs.IndexOf("Provider=", StringComparison.OrdinalIgnoreCase) >= 0 ? DatabaseType.OleDb : DatabaseType.SQLite;
		}

		public DatabaseType DatabaseType { get; }

		/// <summary>
		/// Access (OleDb) writes TRUE/FALSE; the others store booleans as 1/0.
		/// </summary>
		public string ReplaceQueryBoolean(string sql)
		{
			if (sql == null || DatabaseType == DatabaseType.OleDb)
			{
				return sql;
			}
			sql = System.Text.RegularExpressions.Regex.Replace(sql, @"(?<=[=<>]\s*)\btrue\b", "1", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			return System.Text.RegularExpressions.Regex.Replace(sql, @"(?<=[=<>]\s*)\bfalse\b", "0", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}
	}

	/// <summary>
	/// Hands out the ConnectionStringInfo of a connection string.
	/// </summary>
	public class CSManager
	{
		public static ConnectionStringInfo CheckGet(SmartConnectionString connectionString)
		{
			return new ConnectionStringInfo(connectionString);
		}
	}

	/// <summary>
	/// Settings for an updater.
	/// </summary>
	public class AdoNetUpdaterInformation
	{
		public AdoNetUpdaterInformation()
			: this(false)
		{
		}

		public AdoNetUpdaterInformation(bool continueUpdateOnError)
		{
			ContinueUpdateOnError = continueUpdateOnError;
		}

		public bool ContinueUpdateOnError { get; set; }

		public ConflictOption ConflictOption { get; set; } = ConflictOption.OverwriteChanges;

		/// <summary>
		/// Nothing in the program listens for row errors, so there is no one to tell.
		/// </summary>
		public void NotifyRowUpdatingErrorOccurs(object sender, RowUpdatingErrorOccursEventArgs args)
		{
		}
	}

	/// <summary>
	/// The error event data below are made by the updaters, but nothing reads them back.
	/// </summary>
	public class RowUpdatingErrorOccursEventArgs : EventArgs
	{
		public RowUpdatingErrorOccursEventArgs(RowUpdatingEventArgs args)
		{
		}
	}

	public class RowUpdatedErrorOccurredEventArgs : EventArgs
	{
		public RowUpdatedErrorOccurredEventArgs(RowUpdatedEventArgs args)
		{
		}
	}

	public class UpdateErrorOccurredEventArgs : EventArgs
	{
		public UpdateErrorOccurredEventArgs(string[] errors)
		{
		}
	}

	/// <summary>
	/// Holds a monitor on the lock object for as long as it lives.
	/// </summary>
	public sealed class AdoNetLockGuard : IDisposable
	{
		private readonly object _lockObject;

		public AdoNetLockGuard(object lockObject)
		{
			_lockObject = lockObject;
			System.Threading.Monitor.Enter(_lockObject);
		}

		public void Dispose()
		{
			System.Threading.Monitor.Exit(_lockObject);
		}
	}
}
