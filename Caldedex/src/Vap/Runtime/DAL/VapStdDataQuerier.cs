/*
 * Adapts IVapDataQuerier onto an AdoNetSqlQuerier from the library's Sql namespace. Init creates
 * the querier, assigns the connection string through a property and initializes it with no cache
 * manager; InitCache can afterwards pass a DataCacheManager to that same instance. All other
 * members, ContainsTable included, forward their arguments unchanged to the instance and return
 * its result. The private field is the only state, so Init has to be called before anything else:
 * until then the field is null, every forwarding call throws NullReferenceException, and InitCache
 * quietly does nothing.
 */
#region Using Directives

using System.Data;
using System.Data.Common;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data.Sql;

#endregion

namespace Caldedex.Vap.Runtime.DAL
{
    public class VapStdDataQuerier : IVapDataQuerier
    {
        // Member Variables
        private AdoNetSqlQuerier _dataQuerier;

        /// <summary>
        /// Initializes the querier with the given connection string.
        /// </summary>
        public void Init(SmartConnectionString connectionString)
        {
            // Unlike the SQLite variant, this querier is built without arguments and receives the
            // connection string as a property, which is assigned before Initialize is called.
            _dataQuerier = new AdoNetSqlQuerier();
            _dataQuerier.ConnectionString = connectionString;
            // Initialize receives null here, so InitCache is the only route by which a
            // DataCacheManager reaches this instance, and calling Init again swaps in a fresh
            // querier that was initialized with null.
            _dataQuerier.Initialize(null);
        }

        /// <summary>
        /// Initializes the querier with the given cache manager.
        /// </summary>
        public void InitCache(DataCacheManager manager)
        {
            // Because of the null-conditional operator, a call made before Init is ignored rather
            // than failing, and the manager is lost; Init followed by InitCache is the order that
            // lets the manager reach the querier.
            _dataQuerier?.Initialize(manager);
        }

        /// <summary>
        /// Zero or more parameters may be passed, and the params array goes to the wrapped querier
        /// unchanged, which builds the collection.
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
        /// These Execute overloads differ only in whether a parameter collection and a
        /// DataCacheInformation are supplied; each hands exactly its own arguments to the matching
        /// overload of the wrapped querier, which decides what omitted arguments mean.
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
        /// Each CreateParameter overload forwards name, value and whichever of DbType, size and
        /// NullBehaviour it takes, in the same order, and returns the DbParameter built by the
        /// wrapped querier.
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

        /// <summary>
        /// Here the table check is delegated to the wrapped querier, whereas the SQLite variant
        /// returns false without asking.
        /// </summary>
        public bool ContainsTable(string tableName)
        {
            return _dataQuerier.ContainsTable(tableName);
        }
    }
}
// ns
