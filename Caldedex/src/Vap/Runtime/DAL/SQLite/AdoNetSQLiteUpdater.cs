using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data.Common;

namespace Caldedex.Vap.Runtime.DAL.SQLite
{
    /// <summary>
    /// AdoNet Updater class for SQLite databases.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class AdoNetSQLiteUpdater : Base.AdoNetBaseUpdater<SQLiteCommand, SQLiteConnection, SQLiteDataAdapter, SQLiteParameter>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation)
            : base(associatedQuerier)
        {
            // Cache settings are set up first, so they are in place before any Open runs.
            Initialize(cacheManager, cacheInformation);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="query">The query.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string query)
            : base(associatedQuerier)
        {
            Initialize(cacheManager, cacheInformation);
            // Opens on the querier's path using the plain query text, after the cache setup above.
            Open(query);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="query">The query.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string query)
            : base(associatedQuerier)
        {
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, query);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string spName, IAdoNetParameterCollection spParameters)
            : base(associatedQuerier)
        {
            Initialize(cacheManager, cacheInformation);
            // Calls the base-class overload directly, which skips any overload of the same
            // signature in this class.
            base.Open(spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters)
            : base(associatedQuerier)
        {
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="query">The query.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, string query)
            : base(associatedQuerier)
        {
            Open(query);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="query">The query.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string query)
            : base(associatedQuerier)
        {
            Open(connectionString, query);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, string spName, IAdoNetParameterCollection spParameters)
            : base(associatedQuerier)
        {
            base.Open(spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters)
            : base(associatedQuerier)
        {
            Open(connectionString, spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Initialize(cacheManager, cacheInformation);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="query">The query.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string query, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Initialize(cacheManager, cacheInformation);
            Open(query);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="query">The query.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string query, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, query);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Initialize(cacheManager, cacheInformation);
            base.Open(spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="query">The query.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, string query, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Open(query);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="query">The query.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string query, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Open(connectionString, query);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            base.Open(spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The ado net querier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        /// <param name="updaterInformation">The updater information.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
            : base(associatedQuerier, updaterInformation)
        {
            Open(connectionString, spName, spParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteUpdater" /> class.
        /// </summary>
        /// <param name="associatedQuerier">The associated querier.</param>
        public AdoNetSQLiteUpdater(IAdoNetQuerier associatedQuerier)
            : base(associatedQuerier)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>Initializes this data updater.</summary>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="sql">The SQL query.</param>
        public override void Open(DataCacheInformation cacheInformation, string sql)
        {
            // A null transaction scope means this open runs outside any transaction.
            Initialize(cacheInformation, null);
            Open(sql);
        }

        /// <summary>Initializes this data updater.</summary>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="spName">The stored procedure name.</param>
        /// <param name="spParameters">The stored procedure parameters.</param>
        public override void Open(DataCacheInformation cacheInformation, string spName, IAdoNetParameterCollection spParameters)
        {
            Initialize(cacheInformation, null);
            // The cache is set up before the base open, so the fill sees the cache information.
            base.Open(spName, spParameters);
        }

        /// <summary>
        /// Initializes this data updater.
        /// </summary>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="transactionScope">The transaction scope.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public override void Open(DataCacheInformation cacheInformation, IAdoNetTransactionScope transactionScope, string spName, IAdoNetParameterCollection spParameters)
        {
            // The cache and the scope are set up first, so the following open runs inside that
            // scope.
            Initialize(cacheInformation, transactionScope);
            Open(transactionScope, spName, spParameters);
        }

        /// <summary>Initializes this data updater.</summary>
        /// <param name="cacheInformation">The cache information.</param>
        /// <param name="transactionScope">The transaction scope.</param>
        /// <param name="query">The query.</param>
        public override void Open(DataCacheInformation cacheInformation, IAdoNetTransactionScope transactionScope, string query)
        {
            Initialize(cacheInformation, transactionScope);
            Open(transactionScope, query);
        }

        /// <summary>
        /// Initializes a behind this data updater that uses a specified transaction scope.
        /// </summary>
        /// <param name="transactionScope">The transaction scope.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public override void Open(IAdoNetTransactionScope transactionScope, string spName, IAdoNetParameterCollection spParameters)
        {
            // The updater is linked to the scope before opening. The connection comes from the
            // scope, so every command shares the scope's transaction.
            AssociateWithTransactionScope(transactionScope);
            Open(transactionScope, transactionScope.GetConnection(), spName, spParameters);
        }

        /// <summary>Opens the updater within the given transaction scope.</summary>
        /// <param name="transactionScope">The transaction scope.</param>
        /// <param name="query">The query.</param>
        public override void Open(IAdoNetTransactionScope transactionScope, string query)
        {
            AssociateWithTransactionScope(transactionScope);
            // The query text goes through the stored-procedure path with no parameters.
            // DetectCommandType then picks the command type from the text.
            Open(transactionScope, transactionScope.GetConnection(), query, null);
        }

        /// <summary>
        /// Opens the updater using by trying to connect to the database.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="query">The query.</param>
        public override void Open(SmartConnectionString connectionString, string query)
        {
            // The new connection is not opened here. Fill opens it and closes it again afterwards.
            Open(new SQLiteConnection(connectionString.ConnectionString), query);
        }
        
        /// <summary>
        /// Opens the updater using by an existing database connection.
        /// </summary>
        /// <param name="connection">A <see cref="SQLiteConnection"/> object producing the connection.</param>
        /// <param name="query">The query.</param>
        public void Open(DbConnection connection, string query)
        {
            // The querier is read into a local once, so the null check and the two increments all
            // use the same instance.
            var associatedQuerier = AssociatedQuerier;
            if (associatedQuerier != null)
            {
                // Each open counts as one performed query and one query served from the database
                // rather than from a cache.
                associatedQuerier.NumberOfPerformedQueries++;
                associatedQuerier.NumberOfQueriesFromDatabase++;
            }

            // ConnectionString is taken from the connection, so the CSManager lookup below uses
            // the same settings as the connection.
            ConnectionString = new SmartConnectionString(connection.ConnectionString);

            // The original text is kept before it is rewritten, and it is traced as the start of
            // the call.
            _query = query;
            TraceSql(query, true, GetTableFromDataSet(DataSet));

            try
            {
                // Boolean literals are rewritten first, so ReplaceSpecificSql handlers see and can
                // change text that is already in the database's form.
                query = CSManager.CheckGet(ConnectionString).ReplaceQueryBoolean(query);
                var mrsa = new ReplaceSpecificSqlEventArgs(query);
                OnReplaceSpecificSql(mrsa);
                query = mrsa.Sql;

                // Connection is only assigned once the rewriting has succeeded.
                Connection = (SQLiteConnection)connection;

                DataAdapter = new SQLiteDataAdapter(query, Connection);
                // The row events send each row change to the base handlers while Update runs.
                DataAdapter.RowUpdating += dataAdapter_RowUpdating;
                DataAdapter.RowUpdated += dataAdapter_RowUpdated;
                // The command builder derives insert, update and delete commands from the select.
                // These only work when the query reads a single table with a key.
                CommandBuilder = new SQLiteCommandBuilder(DataAdapter);
                ApplySettingsToCommandBuilder();

                // A fresh DataSet on every open drops any earlier rows and any unsaved changes.
                DataSet = new DataSet();

                DataAdapter.Fill(DataSet);
            }
            catch (Exception e)
            {
                TraceSqlError(query, e);
                // A bare throw keeps the original stack trace after the failure has been traced.
                throw;
            }

            // This is reached only on success, so each trace start has either this matching end or
            // an error trace.
            TraceSql(query, false, GetTableFromDataSet(DataSet));
        }

        /// <summary>
        /// Opens the updater using a stored procedure by trying to connect to the database.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="spName">Name of the stored procedure.</param>
        /// <param name="spParameters">The stored procedure parameters.</param>
        public override void Open(SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters)
        {
            Open(new SQLiteConnection(connectionString.ConnectionString), spName, spParameters);
        }

        /// <summary>
        /// Opens the updater using a stored procedure with an existing database connection.
        /// </summary>
        /// <param name="connection">A <see cref="SQLiteConnection"/> object producing the connection.</param>
        /// <param name="spName">Name of the stored procedure.</param>
        /// <param name="spParameters">The stored procedure parameters.</param>
        public void Open(DbConnection connection, string spName, IAdoNetParameterCollection spParameters)
        {
            Open(null, connection, spName, spParameters);
        }

        /// <summary>
        /// Opens the specified transaction scope.
        /// </summary>
        /// <param name="transactionScope">The transaction scope.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="spParameters">The sp parameters.</param>
        public void Open(IAdoNetTransactionScope transactionScope, DbConnection connection, string spName, IAdoNetParameterCollection spParameters)
        {
            var associatedQuerier = AssociatedQuerier;
            if (associatedQuerier != null)
            {
                associatedQuerier.NumberOfPerformedQueries++;
                associatedQuerier.NumberOfQueriesFromDatabase++;
            }

            ConnectionString = new SmartConnectionString(connection.ConnectionString);

            // Unlike the query path, Connection is assigned before the text is rewritten.
            Connection = (SQLiteConnection)connection;

            spName = CSManager.CheckGet(ConnectionString).ReplaceQueryBoolean(spName);
            var mrsa2 = new ReplaceSpecificSqlEventArgs(spName);
            OnReplaceSpecificSql(mrsa2);
            spName = mrsa2.Sql;

            // DetectCommandType decides from the rewritten text whether it is run as SQL text or
            // as a procedure call.
            _command = new SQLiteCommand(spName, Connection) { CommandType = DetectCommandType(spName) };
            // When a scope is given, its transaction is attached before any parameters are bound
            // or the command is run.
            CheckSetCommandTransaction(transactionScope, _command);
            if (spParameters != null)
            {
                // The parameter objects are added as they are. A null collection means the command
                // runs with no parameters.
                foreach (var item in spParameters)
                {
                    _command.Parameters.Add(item);
                }
            }

            // The connection is opened here, because Fill leaves an open connection open. A
            // connection shared with a transaction scope therefore stays usable after the fill.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            // The adapter wraps the prepared command, so its select keeps the command type, the
            // transaction and the parameters.
            DataAdapter = new SQLiteDataAdapter(_command);
            DataAdapter.RowUpdating += dataAdapter_RowUpdating;
            DataAdapter.RowUpdated += dataAdapter_RowUpdated;
            CommandBuilder = new SQLiteCommandBuilder(DataAdapter);
            ApplySettingsToCommandBuilder();

            // All four adapter commands get the same transaction as the select, so writes back in
            // Update take part in the scope.
            CheckSetCommandTransaction(transactionScope, DataAdapter.DeleteCommand);
            CheckSetCommandTransaction(transactionScope, DataAdapter.InsertCommand);
            CheckSetCommandTransaction(transactionScope, DataAdapter.SelectCommand);
            CheckSetCommandTransaction(transactionScope, DataAdapter.UpdateCommand);

            // The DataSet is created before the start trace, because that trace reads its table.
            DataSet = new DataSet();

            // The command object is traced rather than plain text, so the bound parameters can be
            // logged too.
            TraceSql(_command, true, GetTableFromDataSet(DataSet));
            try
            {
                DataAdapter.Fill(DataSet);
            }
            catch (Exception e)
            {
                TraceSqlError(_command, e);
                throw;
            }
            TraceSql(_command, false, GetTableFromDataSet(DataSet));
        }

        /// <summary>
        /// Gets the SQL select statement for retrieving the newly created identity.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="tableName">The name of the table that the new identity was inserted into.</param>
        /// <returns>The sql statement for retrieving the newly created identity.</returns>
        protected override string GetIdentitySelectSql(DbConnection connection, string tableName)
        {
            // Single quotes in the table name are doubled so the name stays inside the string
            // literal, and a null name becomes an empty literal.
            return string.Concat("SELECT IDENT_CURRENT('", (tableName ?? string.Empty).Replace("'", "''"), "')");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the RowUpdating event of the dataAdapter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="rowUpdatingEventArgs">The <see cref="RowUpdatingEventArgs"/> instance containing the event data.</param>
        private void dataAdapter_RowUpdating(object sender, RowUpdatingEventArgs rowUpdatingEventArgs)
        {
            // Forwards to the shared base handling, so the SQLite adapter behaves like the other
            // providers.
            HandleRowUpdating(rowUpdatingEventArgs);
        }

        /// <summary>
        /// Handles the RowUpdated event of the dataAdapter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="rowUpdatedEventArgs">The <see cref="RowUpdatedEventArgs"/> instance containing the event data.</param>
        private void dataAdapter_RowUpdated(object sender, RowUpdatedEventArgs rowUpdatedEventArgs)
        {
            // Forwards to the shared base handling for rows after they have been written.
            HandleRowUpdated(rowUpdatedEventArgs);
        }

        #endregion

        #region Public Properties (formatting related)

        /// <summary>
        /// Gets the prefix for quotes for database-specific quotes.
        /// </summary>
        /// <value>The quote suffix.</value>
        public override string QuotePrefix
        {
            // The brackets match the querier's quoting, so SQL built by the updater and by the
            // querier quotes names the same way.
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

        /// <summary>
        /// Gets or sets a lock object for the hash table of updaters.
        /// </summary>
        /// <value></value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", MessageId = "Zeta.EnterpriseLibrary.Data.Base.AdoNetBaseUpdater`4.LockObject.set(System.Object)")]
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
        #endregion 
    }
}
