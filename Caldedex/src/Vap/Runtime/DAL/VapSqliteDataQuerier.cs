/*
 * Adapts the IVapDataQuerier interface onto an AdoNetSQLiteQuerier. Init builds the wrapped
 * querier from a connection string and initializes it with no cache manager, and InitCache can
 * later hand that same instance a DataCacheManager. Every other member except ContainsTable
 * forwards its arguments unchanged to the wrapped instance and returns its result. The single
 * private field is the only state, so Init must run first: until then the field is null and each
 * forwarding call throws NullReferenceException. A second Init replaces the querier, so InitCache
 * has to be repeated for the new instance to receive a manager.
 */
#region Using Directives

using System.Data;
using System.Data.Common;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;

using Caldedex.Vap.Runtime.DAL.SQLite;

#endregion

namespace Caldedex.Vap.Runtime.DAL
{
    public class VapSqliteDataQuerier : IVapDataQuerier
    {
        // Member Variables
        private AdoNetSQLiteQuerier _dataQuerier;

        /// <summary>
        /// Initializes the querier with the given connection string.
        /// </summary>
        public void Init(SmartConnectionString connectionString)
        {
            // The connection string goes in through the constructor, and Initialize is given null,
            // so a cache manager can only reach this querier through a later InitCache call.
            _dataQuerier = new AdoNetSQLiteQuerier(connectionString);
            _dataQuerier.Initialize(null);
        }

        /// <summary>
        /// Initializes the querier with the given cache manager.
        /// </summary>
        public void InitCache(DataCacheManager manager)
        {
            // The null-conditional operator makes this a silent no-op when Init has not yet run,
            // so calling InitCache first loses the manager instead of throwing; the working order
            // is Init, then InitCache.
            _dataQuerier?.Initialize(manager);
        }

        /// <summary>
        /// The params array lets callers pass zero or more parameters, and the array is handed on
        /// as it is to the wrapped querier, which builds the collection.
        /// </summary>
        public IAdoNetParameterCollection CreateParameterCollection(params DbParameter[] parameters)
        {
            return _dataQuerier.CreateParameterCollection(parameters);
        }

        public IAdoNetTransactionScope CreateTransactionScope()
        {
            return _dataQuerier.CreateTransactionScope();
        }

        public IAdoNetUpdater CreateUpdater()
        {
            return _dataQuerier.CreateUpdater();
        }

        /// <summary>
        /// Answers false for every table name without asking the wrapped querier, unlike
        /// VapStdDataQuerier, which forwards the question.
        /// </summary>
        public bool ContainsTable(string tableName)
        {
            return false;
        }

        /// <summary>
        /// The ExecuteTable, ExecuteRow, ExecuteNonQuery and ExecuteValue overloads differ only in
        /// whether they take a parameter collection and a DataCacheInformation; each passes exactly
        /// its own arguments to the matching overload on the wrapped querier, so anything an
        /// omitted argument defaults to is decided there.
        /// </summary>
        public DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters)
        {
            return _dataQuerier.ExecuteTable(spName, spParameters);
        }

        public DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters,
            DataCacheInformation dataCacheInformation)
        {
            return _dataQuerier.ExecuteTable(spName, spParameters, dataCacheInformation);
        }

        public DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters,
            DataCacheInformation dataCacheInformation)
        {
            return _dataQuerier.ExecuteRow(spName, spParameters, dataCacheInformation);
        }

        public DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters)
        {
            return _dataQuerier.ExecuteRow(spName, spParameters);
        }

        public DataTable ExecuteTable(string spName)
        {
            return _dataQuerier.ExecuteTable(spName);
        }

        public DataTable ExecuteTable(string spName, DataCacheInformation dataCacheInformation)
        {
            return _dataQuerier.ExecuteTable(spName, dataCacheInformation);
        }

        public DataRow ExecuteRow(string spName)
        {
            return _dataQuerier.ExecuteRow(spName);
        }

        public void ExecuteNonQuery(string spName)
        {
            _dataQuerier.ExecuteNonQuery(spName);
        }

        public void ExecuteNonQuery(string spName, IAdoNetParameterCollection adoNetParameterCollection)
        {
            _dataQuerier.ExecuteNonQuery(spName, adoNetParameterCollection);
        }

        public void ExecuteNonQuery(string spName, IAdoNetParameterCollection adoNetParameterCollection,
            DataCacheInformation dataCacheInformation)
        {
            _dataQuerier.ExecuteNonQuery(spName, adoNetParameterCollection, dataCacheInformation);
        }

        public object ExecuteValue(string spName)
        {
            return _dataQuerier.ExecuteValue(spName);
        }

        public object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection,
            DataCacheInformation dataCacheInformation)
        {
            return _dataQuerier.ExecuteValue(spName, adoNetParameterCollection, dataCacheInformation);
        }

        public object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection)
        {
            return _dataQuerier.ExecuteValue(spName, adoNetParameterCollection);
        }

        /// <summary>
        /// The CreateParameter overloads mirror the wrapped querier's own, forwarding the optional
        /// DbType, size and NullBehaviour in the same order and returning the DbParameter that
        /// querier creates.
        /// </summary>
        public DbParameter CreateParameter(string name, object value, DbType dataType)
        {
            return _dataQuerier.CreateParameter(name, value, dataType);
        }

        public DbParameter CreateParameter(string name, object value, DbType dataType, NullBehaviour nullBehaviour)
        {
            return _dataQuerier.CreateParameter(name, value, dataType, nullBehaviour);
        }

        public DbParameter CreateParameter(string name, object value)
        {
            return _dataQuerier.CreateParameter(name, value);
        }

        public DbParameter CreateParameter(string name, object value, NullBehaviour nullBehaviour)
        {
            return _dataQuerier.CreateParameter(name, value, nullBehaviour);
        }

        public DbParameter CreateParameter(string name, object value, DbType dataType, int size)
        {
            return _dataQuerier.CreateParameter(name, value, dataType, size);
        }

        public DbParameter CreateParameter(string name, object value, DbType dataType, int size,
            NullBehaviour nullBehaviour)
        {
            return _dataQuerier.CreateParameter(name, value, dataType, size, nullBehaviour);
        }

        public DbParameter CreateParameter(string name, object value, int size)
        {
            return _dataQuerier.CreateParameter(name, value, size);
        }

        public DbParameter CreateParameter(string name, object value, int size,
            NullBehaviour nullBehaviour)
        {
            return _dataQuerier.CreateParameter(name, value, size, nullBehaviour);
        }
    }
}
// ns
