/*
 * Data access contract that runs commands by the name spName and returns a DataTable, a single
 * DataRow, a scalar object or nothing. Init takes a SmartConnectionString, and InitCache takes a
 * DataCacheManager used by the overloads that accept DataCacheInformation. Parameters are built
 * with the CreateParameter overloads and grouped with CreateParameterCollection. Transaction
 * scopes and updaters come from their own factory methods.
 */
using System.Data;
using System.Data.Common;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;

namespace Caldedex.Vap.Runtime.DAL
{
	public interface IVapDataQuerier
	{
		void Init(SmartConnectionString connectionString);
        void InitCache(DataCacheManager manager);
        /// <summary>
        /// Groups parameters made by the CreateParameter overloads so they can be passed to the
        /// execute methods.
        /// </summary>
        IAdoNetParameterCollection CreateParameterCollection(params DbParameter[] parameters);
        IAdoNetTransactionScope CreateTransactionScope();
        IAdoNetUpdater CreateUpdater();

	    DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters);
        /// <summary>
        /// Overloads that take DataCacheInformation carry caching details for the result, alongside
        /// the cache manager passed to InitCache.
        /// </summary>
        DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters, DataCacheInformation dataCacheInformation);
        DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters, DataCacheInformation dataCacheInformation);
		DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters);
		DataTable ExecuteTable(string spName);
		DataTable ExecuteTable(string spName, DataCacheInformation dataCacheInformation);
		DataRow ExecuteRow(string spName);

		/// <summary>
		/// Overloads without a parameter collection run the named command with no parameters.
		/// </summary>
		void ExecuteNonQuery(string spName);
		void ExecuteNonQuery(string spName, IAdoNetParameterCollection adoNetParameterCollection);
		void ExecuteNonQuery(string spName, IAdoNetParameterCollection adoNetParameterCollection, DataCacheInformation dataCacheInformation);

		/// <summary>
		/// Returns a single value as object, so callers must convert it themselves.
		/// </summary>
		object ExecuteValue(string spName);
		object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection, DataCacheInformation dataCacheInformation);
		object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection);

		/// <summary>
		/// The CreateParameter overloads combine an optional DbType, size and NullBehaviour for a
		/// named value; the ones without a DbType leave the type unspecified by the caller.
		/// </summary>
		DbParameter CreateParameter(string name, object value, DbType dataType);
		DbParameter CreateParameter(string name, object value, DbType dataType, NullBehaviour nullBehaviour);

		DbParameter CreateParameter(string name, object value);
		DbParameter CreateParameter(string name, object value, NullBehaviour nullBehaviour);

		DbParameter CreateParameter(string name, object value, DbType dataType, int size);
		DbParameter CreateParameter(string name, object value, DbType dataType, int size, NullBehaviour nullBehaviour);

		DbParameter CreateParameter(string name, object value, int size);
		DbParameter CreateParameter(string name, object value, int size, NullBehaviour nullBehaviour);

		/// <summary>
		/// Answers by table name whether such a table is present.
		/// </summary>
		bool ContainsTable(string tableName);
	}
}
