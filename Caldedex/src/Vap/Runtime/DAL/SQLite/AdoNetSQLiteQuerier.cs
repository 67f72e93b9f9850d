using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;

namespace Caldedex.Vap.Runtime.DAL.SQLite
{
    /// <summary>
    /// AdoNet Querier class for SQLite databases.
    /// </summary>
    public class AdoNetSQLiteQuerier : AdoNetBaseQuerier<SQLiteCommand, SQLiteConnection, SQLiteDataAdapter, SQLiteParameter>, IDisposable
    {
        /// <summary>
        /// The connection
        /// </summary>
        private readonly SQLiteConnection _connection;

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteQuerier"/> class.
        /// </summary>
        public AdoNetSQLiteQuerier()
            : base()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteQuerier" /> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public AdoNetSQLiteQuerier(SmartConnectionString connectionString)
            : base()
        {
            // The connection is opened once here and shared by every Execute call on this
            // instance. It stays open until Dispose.
            _connection = new SQLiteConnection {ConnectionString = connectionString.ConnectionString};
            _connection.Open();
            // The updaters and non-queries of this querier use the same database.
            ConnectionString = connectionString;
        }

        #endregion Constructor(s)

        #region AdoNetBaseQuerier<SQLiteCommand, SQLiteConnection, SQLiteDataAdapter, SQLiteParameter> implementation

        #region Public Methods

        /// <summary>
        /// Creates the parameter collection.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>A new instance of type <see cref="Zeta.EnterpriseLibrary.Data.Base.IAdoNetParameterCollection"/>.</returns>
        public override Zeta.EnterpriseLibrary.Data.Base.IAdoNetParameterCollection CreateParameterCollection(params DbParameter[] parameters)
        {
            // Wraps the given parameters in the SQLite-specific collection, so the Execute methods
            // can add them straight to an SQLiteCommand.
            return new AdoNetSQLiteParameterCollection(parameters);
        }

        /// <summary>
        /// Creates a transaction scope object that is associated with this querier.
        /// </summary>
        /// <returns></returns>
        public override IAdoNetTransactionScope CreateTransactionScope()
        {
            // Passes this querier to the scope, so transactions run against this querier's
            // settings.
            return new AdoNetSQLiteTransactionScope(this);
        }

        /// <summary>
        /// Creates an associated updater instance for the querier type.
        /// </summary>
        /// <returns></returns>
        public override IAdoNetUpdater CreateUpdater()
        {
            // The updater is tied to this querier, so its opens count towards this querier's query
            // counters.
            return new AdoNetSQLiteUpdater(this);
        }

        #endregion

        #region Public Properties (formatting related)

        /// <summary>
        /// Gets or sets a lock object for the hash table of updaters.
        /// </summary>
        /// <value></value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", MessageId = "Zeta.EnterpriseLibrary.Data.Base.AdoNetBaseQuerier`4.LockObject.set(System.Object)")]
        public override object LockObject
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the prefix for quotes for database-specific quotes.
        /// </summary>
        /// <value>The quote suffix.</value>
        public override string QuotePrefix
        {
            // Square brackets quote identifiers, so names with spaces or reserved words can be
            // used. SQLite accepts this bracket style.
            get { return "["; }
        }
        /// <summary>
        /// Gets the suffix for quotes for database-specific quotes.
        /// </summary>
        /// <value>The quote suffix.</value>
        public override string QuoteSuffix
        {
            get { return "]"; }
        }

        #endregion 

        #endregion

        #region AdoNetBaseQuerier<SQLiteCommand, SQLiteConnection, SQLiteDataAdapter, SQLiteParameter> ADO event providing implementation

        /// <summary>
        /// Executes the table.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <returns></returns>
        public DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters)
        {
            // The command keeps the default Text command type, so spName is run as plain SQL text.
            var myCommand = new SQLiteCommand(spName, _connection);
            var myDataAdapter = new SQLiteDataAdapter(myCommand);
            // A null or empty collection runs the command with no parameters and does not fail.
            if (spParameters != null && spParameters.Count > 0)
            {
                foreach (var item in spParameters)
                {
                    myCommand.Parameters.Add(item);
                }
            }
            var result = new DataTable();
            // If the query returns no rows, Fill still builds the columns, giving an empty table
            // rather than null.
            myDataAdapter.Fill(result);
            return result;
        }
        /// <summary>
        /// Executes the table.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <param name="dataCacheInformation">The data cache information.</param>
        /// <returns></returns>
        public DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters, DataCacheInformation dataCacheInformation)
        {
            return ExecuteTable(spName, spParameters);
        }

        /// <summary>
        /// Executes the row.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <param name="dataCacheInformation">The data cache information.</param>
        /// <returns></returns>
        public DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters, DataCacheInformation dataCacheInformation)
        {
            return ExecuteRow(spName, spParameters);
        }
        /// <summary>
        /// Executes the row.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <returns></returns>
        public DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters)
        {
            var result = ExecuteTable(spName, spParameters);
            // Only the first row is returned. An empty result gives null instead of throwing, so
            // callers must check for null.
            return (result != null && result.Rows.Count > 0 ? result.Rows[0] : null);
        }

        /// <summary>
        /// Executes the table.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <returns></returns>
        public DataTable ExecuteTable(string spName)
        {
            // The empty collection passes the count check in ExecuteTable, so no parameters are
            // bound.
            return ExecuteTable(spName, CreateParameterCollection());
        }
        /// <summary>
        /// Executes the table.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="dataCacheInformation">The data cache information.</param>
        /// <returns></returns>
        public DataTable ExecuteTable(string spName, DataCacheInformation dataCacheInformation)
        {
            return ExecuteTable(spName, CreateParameterCollection());
        }

        /// <summary>
        /// Executes the row.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <returns></returns>
        public DataRow ExecuteRow(string spName)
        {
            return ExecuteRow(spName, CreateParameterCollection());
        }

        /// <summary>
        /// Executes the value.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <returns></returns>
        public object ExecuteValue(string spName)
        {
            var row = ExecuteRow(spName);
            if (row != null)
            {
                // DBNull is turned into null, so callers test for a single empty marker. A first
                // column holding NULL looks the same as no row at all.
                return (row[0] == null || row[0] == DBNull.Value ? null : row[0]);
            }
            return null;
        }
        /// <summary>
        /// Executes the value.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="adoNetParameterCollection">The ado net parameter collection.</param>
        /// <param name="dataCacheInformation">The data cache information.</param>
        /// <returns></returns>
        public object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection, DataCacheInformation dataCacheInformation)
        {
            var row = ExecuteRow(spName, adoNetParameterCollection, dataCacheInformation);
            if (row != null)
            {
                return (row[0] == null || row[0] == DBNull.Value ? null : row[0]);
            }
            return null;
        }
        /// <summary>
        /// Executes the value.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="adoNetParameterCollection">The ado net parameter collection.</param>
        /// <returns></returns>
        public object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection)
        {
            var row = ExecuteRow(spName, adoNetParameterCollection);
            if (row != null)
            {
                return (row[0] == null || row[0] == DBNull.Value ? null : row[0]);
            }
            return null;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Dispose()
        {
            // The null check covers instances that never opened a connection.
            _connection?.Dispose();
        }

        #endregion
    }
}
