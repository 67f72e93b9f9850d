// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data.Common;

namespace Zeta.EnterpriseLibrary.Data.Base
{
	public interface IAdoNetParameterCollection : IEnumerable<DbParameter>
	{
		int Count { get; }
	}

	public interface IAdoNetQuerier
	{
		SmartConnectionString ConnectionString { get; set; }

		DataCacheManager CacheManager { get; }

		object LockObject { get; set; }

		int NumberOfPerformedQueries { get; set; }

		int NumberOfQueriesFromDatabase { get; set; }

		/// <summary>
		/// Told of SQL before it runs, to rewrite it into the database's own dialect.
		/// </summary>
		void NotifyReplaceSpecificSql(ReplaceSpecificSqlEventArgs eventArgs);

		DbConnection CreateConnection();
	}

	public interface IAdoNetTransactionScope
	{
		bool HasTransaction { get; }

		DbTransaction Transaction { get; }

		DbConnection GetConnection();
	}

	/// <summary>
	/// Opens a query into a DataSet, lets rows be changed or added, and writes them back.
	/// </summary>
	public interface IAdoNetUpdater : IDisposable
	{
		void Open(string query);

		void Open(string spName, IAdoNetParameterCollection spParameters);

		DataRow AddNewRow();

		DataRow CheckGetOrAddNewRow();

		int Update();

		int Update(string hintTableName);

		void Update(ref int id, string hintTableName);

		DataTable Table { get; }

		DataRow Row { get; }
	}
}
