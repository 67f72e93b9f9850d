#region Using

using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Xml.XPath;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data.Common;
using Zeta.EnterpriseLibrary.Tools;
using SysCfg = System.Configuration;

#endregion

namespace Caldedex.Vap.Runtime.DAL.Base
{
    /// <summary>
    /// <p>
    /// Suitable for any ADO.NET 2 bases database.
    /// This class is designed to simplify table indirect updates.
    /// </p>
    /// <p>
    /// Methods and properties are made to support both Query and SQL translation.
    /// </p>
    /// </summary>
    /// <typeparam name="TCommand">The ADO.NET provider type to use for commands (ie: SqlCommand, etc)</typeparam>
    /// <typeparam name="TConnection">The ADO.NET provider type to use for connection (ie: SqlConnection, etc)</typeparam>
    /// <typeparam name="TDataAdapter">The ADO.NET provider type to use for dataadapter (ie: SqlDataAdapter, etc)</typeparam>
    /// <typeparam name="TParameter">The ADO.NET provider type to use for dataadapter parameter (ie: SqlParameter, etc)</typeparam>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MaintainabilityRules", "CR1504:RenameTypesAndMembersSoThatTheyDontEndWithTheSameName", Justification = "By design to ensure base types use a specific suffix.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MaintainabilityRules", "CR1505:AvoidUsingCyclomaticComplexityMetricWithUnderscoreNames", Justification = "By design to ensure base types use a specific naming convention.")]
    public abstract class AdoNetBaseUpdater<TCommand, TConnection, TDataAdapter, TParameter> : IAdoNetUpdater, IDisposable
        where TCommand : DbCommand, new()
        where TConnection : DbConnection, new()
        where TDataAdapter : DbDataAdapter, new()
        where TParameter : DbParameter, new()
    {

        #region Constructors

        /// <summary>
        /// Creates a new instance without open it.
        /// </summary>
        protected AdoNetBaseUpdater(IAdoNetQuerier associatedQuerier)
        {
            // The constructor sets a connection string and then the associated querier immediately
            // overwrites it, so the one assigned here only stays if the querier's own string is
            // null.
            ConnectionString = AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.InitializeConnectionString();
            associateWithQuerier(associatedQuerier);
        }

        protected AdoNetBaseUpdater(IAdoNetQuerier associatedQuerier, AdoNetUpdaterInformation updaterInformation)
        {
            ConnectionString = AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.InitializeConnectionString();
            associateWithQuerier(associatedQuerier);
            // Updater information set here controls whether the update continues on error, the
            // conflict option for the command builder, and whether row errors are forwarded. When
            // it is null, the static default instance supplies the conflict option.
            _updaterInformation = updaterInformation;
        }


        /// <summary>
        /// Destructor.
        /// </summary>
        ~AdoNetBaseUpdater()
        {
            // The finalizer disposes the managed members too, such as the DataSet, adapter,
            // connection and lock guard. This runs on the finalizer thread whenever Dispose was
            // never called.
            doDispose();
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="cacheManager">Current cache manager instance</param>
        /// <param name="cacheInformation">Information about how to handle cache for this operation</param>
        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation)
        {
            associateWithQuerier(associatedQuerier);
            Initialize(cacheManager, cacheInformation);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="cacheManager">Current cache manager instance</param>
        /// <param name="cacheInformation">Information about how to handle cache for this operation</param>
        /// <param name="query">SQL Query to descending results from</param>
        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string query)
        {
            associateWithQuerier(associatedQuerier);
            Initialize(cacheManager, cacheInformation);
            Open(query);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="cacheManager">Current cache manager instance</param>
        /// <param name="cacheInformation">Information about how to handle cache for this operation</param>
        /// <param name="connectionString">Connection string to use</param>
        /// <param name="query">SQL Query to descending results from</param>
        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string query)
        {
            associateWithQuerier(associatedQuerier);
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, query);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="cacheManager">Current cache manager instance</param>
        /// <param name="cacheInformation">Information about how to handle cache for this operation</param>
        /// <param name="spName">Stored procedure's name to use</param>
        /// <param name="spParameters">Stored procedure's parameter values</param>
        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string spName, IAdoNetParameterCollection spParameters)
        {
            associateWithQuerier(associatedQuerier);
            Initialize(cacheManager, cacheInformation);
            Open(spName, spParameters);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="cacheManager">Current cache manager instance</param>
        /// <param name="cacheInformation">Information about how to handle cache for this operation</param>
        /// <param name="connectionString">Connection string to use</param>
        /// <param name="spName">Stored procedure's name to use</param>
        /// <param name="spParameters">Stored procedure's parameter values</param>
        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters)
        {
            associateWithQuerier(associatedQuerier);
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, spName, spParameters);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="query">SQL Query to descending results from</param>
        public void Construct(IAdoNetQuerier associatedQuerier, string query)
        {
            associateWithQuerier(associatedQuerier);
            Open(query);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="connectionString">Connection string to use</param>
        /// <param name="query">SQL Query to descending results from</param>
        public void Construct(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string query)
        {
            associateWithQuerier(associatedQuerier);
            Open(connectionString, query);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="spName">Stored procedure's name to use</param>
        /// <param name="spParameters">Stored procedure's parameter values</param>
        public void Construct(IAdoNetQuerier associatedQuerier, string spName, IAdoNetParameterCollection spParameters)
        {
            associateWithQuerier(associatedQuerier);
            Open(spName, spParameters);
        }

        /// <summary>
        /// Call this function to build an updater after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        /// <param name="connectionString">Connection string to use</param>
        /// <param name="spName">Stored procedure's name to use</param>
        /// <param name="spParameters">Stored procedure's parameter values</param>
        public void Construct(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters)
        {
            associateWithQuerier(associatedQuerier);
            Open(connectionString, spName, spParameters);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            // Updater information is assigned before Initialize and Open, so a derived Open that
            // reads it already sees the caller's settings.
            _updaterInformation = updaterInformation;
            Initialize(cacheManager, cacheInformation);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string query, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Initialize(cacheManager, cacheInformation);
            Open(query);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string query, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, query);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Initialize(cacheManager, cacheInformation);
            Open(spName, spParameters);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, DataCacheManager cacheManager, DataCacheInformation cacheInformation, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Initialize(cacheManager, cacheInformation);
            Open(connectionString, spName, spParameters);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, string query, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Open(query);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string query, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Open(connectionString, query);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Open(spName, spParameters);
        }

        public void Construct(IAdoNetQuerier associatedQuerier, SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters, AdoNetUpdaterInformation updaterInformation)
        {
            associateWithQuerier(associatedQuerier);
            _updaterInformation = updaterInformation;
            Open(connectionString, spName, spParameters);
        }

        /// <summary>
        /// Call this function to link an updater with a querier after having instantiated it.
        /// </summary>
        /// <param name="associatedQuerier">Object to link with</param>
        public void Construct(IAdoNetQuerier associatedQuerier)
        {
            associateWithQuerier(associatedQuerier);
        }

        #endregion

        #region Public events

        /// <summary>
        /// Delegate callback.
        /// </summary>
        public event QueryErrorOccurredEvent QueryErrorOccurred;

        #endregion

        #region Event handling

        /// <summary>
        /// Starts a QueryErrorOccurred event call.
        /// </summary>
        /// <param name="args">Information about what has occured</param>
        protected virtual void OnQueryErrorOccurred(QueryErrorOccurredEventArgs args)
        {
            if (QueryErrorOccurred != null)
                QueryErrorOccurred(this, args);    // notify for error

        }

        #endregion

        #region Open methods

        /// <summary>
        /// Associates the updater with a querier.
        /// </summary>
        /// <param name="querier"></param>
        private void associateWithQuerier(IAdoNetQuerier querier)
        {
            // The querier's connection string replaces the one set in the constructor, and its
            // cache manager is taken on as well. Initialize, when called afterwards, overwrites
            // that cache manager, which is why the Construct overloads call Initialize after
            // associating. A null querier throws here.
            _associatedQuerier = querier;
            ConnectionString = querier.ConnectionString;
            _cacheManager = querier.CacheManager;
            // A null lock object on the querier leaves any existing LockObject in place rather
            // than clearing it.
            if (querier.LockObject != null)
                LockObject = querier.LockObject;
            
        }

        /// <summary>
        /// Associates the updater with a transaction scope.
        /// </summary>
        /// <param name="transactionScope"></param>
        protected void AssociateWithTransactionScope(IAdoNetTransactionScope transactionScope)
        {
            _associatedTransactionScope = transactionScope;
        }

        /// <summary>
        /// Opens a query to updating database, but does not execute it yet.
        /// </summary>
        /// <param name="query">SQL query to execute, with ? and/or :param to specify parameters</param>
        public void Open(string query)
        {
            Open(ConnectionString, query);
        }

        /// <summary>
        /// Opens a stored procedure to run, but does not execute it yet.
        /// For updater, this method is supported yet not efficient.
        /// You should not return results.
        /// </summary>
        /// <param name="spName">Stored procedure's name to execute, possibly staring with "@@" if not a different stored procedure naming standard from this database is used</param>
        /// <param name="spParameters">Stored procedure's parameter values to supply</param>
        public void Open(string spName, IAdoNetParameterCollection spParameters)
        {
            Open(ConnectionString, spName, spParameters);
        }

        #endregion

        #region Other methods

        /// <summary>
        /// This default table name is used by the GetIdentity overloads that take no table name.
        /// </summary>
        private const string _TABLENAME = "Table1";

        /// <summary>
        /// Initializes the updated from a cache manager instance and cache information.
        /// </summary>
        /// <param name="cacheManager"></param>
        /// <param name="cacheInformation"></param>
        public void Initialize(DataCacheManager cacheManager, DataCacheInformation cacheInformation)
        {

            // Keep cache manager instance for later
            _cacheManager = cacheManager;

            // Keep references to objects to invalidate after an execution
            _relatedObjectNames =
                cacheInformation == null ?
                null :
                cacheInformation.RelatedObjectNames;

            // Make a lock on the locking object
            if (LockObject != null)
                _lockGuard = lockCheck();

        }

        /// <summary>
        /// Initializes this instance with an associated transaction.
        /// </summary>
        /// <param name="cacheInformation"></param>
        /// <param name="transactionScope"></param>
        public void Initialize(DataCacheInformation cacheInformation, IAdoNetTransactionScope transactionScope)
        {

            // Keep references to objects to invalidate after an execution
            _relatedObjectNames =
                cacheInformation == null ?
                null :
                cacheInformation.RelatedObjectNames;

            // Associate this updater with a new transaction scope
            AssociateWithTransactionScope(transactionScope);
            
            // Make a lock on the locking object
            if (LockObject != null)
                _lockGuard = lockCheck();

        }

        /// <summary>
        /// Creates a new updatable DataRow in the Table (not added to Table.Rows; use AddRow()/AddNewRow() to add).
        /// </summary>
        /// <returns>Requested Row</returns>
        public DataRow NewRow()
        {

            return Table.NewRow();

        }

        /// <summary>
        /// Adds a new row to the Table.
        /// </summary>
        /// <param name="row">Row to add at end of table</param>
        public void AddRow(DataRow row)
        {

            Table.Rows.Add(row);

        }

        /// <summary>
        /// Creates a new updatable DataRow in the Table and adds it automatically at the end of the Table by AddRow().
        /// </summary>
        /// <returns>Added Row</returns>
        public DataRow AddNewRow()
        {

            // Invoke NewRow()
            DataRow row = Table.NewRow();

            // Invoke AddRow()
            AddRow(row);

            // Return value
            return row;

        }

        /// <summary>
        /// Checks if the updater has a Row, if not, creates a new row with AddNewRow() and returns it.
        /// </summary>
        /// <returns>Requested or newly created DataRow</returns>
        public DataRow CheckGetOrAddNewRow()
        {

            // Check if we have a Row available
            if (!HasRow)
                return AddNewRow();

            // Else, return existing result
            return Row;

        }

        /// <summary>
        /// Immediate closing/disposing of updater's connection.
        /// </summary>
        /// <remarks>
        /// Does nothing if updater is associated with a transaction scope.
        /// In this last case, transaction scope is responsible for closing/dispoding connection,
        /// after having tried to commit/rollback a transaction depending on execution errors or not.
        /// </remarks>
        public void Close()
        {

            // Keep backward compatibility checks
            if (Connection != null)
            {

                // Check if we have an associated transaction to keep alive to close connection
                if (AssociatedTransactionScope == null)
                    // Close/dispose connection
                    Connection.Close();

            }

        }

        /// <summary>
        /// Handles the OnRowUpdating event on the DataAdapter event.
        /// </summary>
        /// <param name="e">DataAdapter's OnRowUpdating event argument</param>
        protected void HandleRowUpdating(RowUpdatingEventArgs e)
        {
            // Visit evenutal errors 
            if (e.Errors != null)
            {
                // Row errors reach listeners only through updater information; with none set, the
                // errors are silently ignored here.
                if (_updaterInformation != null)
                {
                    // Build event structure with needed information
                    RowUpdatingErrorOccursEventArgs args = new RowUpdatingErrorOccursEventArgs(e);

                    // Forward information to updater information holder
                    _updaterInformation.NotifyRowUpdatingErrorOccurs(this, args);

                }
            }
        }

        /// <summary>
        /// Handles the OnRowUpdated event on the DataAdapter event.
        /// </summary>
        /// <param name="e">DataAdapter's OnRowUpdated event argument</param>
        protected void HandleRowUpdated(RowUpdatedEventArgs e)
        {

            // Handle case error occured
            if (e.Errors != null || e.RecordsAffected <= 0)
            {

                // Check if we have information provider to provide error handling
                if (_updaterInformation != null)
                {

                    // Build event structure with needed information
                    RowUpdatedErrorOccurredEventArgs args = new RowUpdatedErrorOccurredEventArgs(e);

                }
            }
        }

        /// <summary>
        /// Applies the quote settings and the conflict option to the command builder.
        /// </summary>
        protected void ApplySettingsToCommandBuilder()
        {
            // Build the quote prefix and suffix settings
            if (!string.IsNullOrEmpty(QuotePrefix))
                CommandBuilder.QuotePrefix = QuotePrefix;
            if (!string.IsNullOrEmpty(QuoteSuffix))
                CommandBuilder.QuoteSuffix = QuoteSuffix;
            // Set the default updater information if need to
            CommandBuilder.ConflictOption =
                _updaterInformation == null ?
                    _defaultUpdaterInformation.ConflictOption :
                    _updaterInformation.ConflictOption;
        }

        /// <summary>
        /// Fires the ReplaceSpecificSql event when a query is about to be executed and need translation.
        /// </summary>
        /// <param name="eventArgs">The argument to use for the event</param>
        protected void OnReplaceSpecificSql(ReplaceSpecificSqlEventArgs eventArgs)
        {

            // Forward event to querier
            _associatedQuerier.NotifyReplaceSpecificSql(eventArgs);

        }

        #endregion

        #region Update methods

        /// <summary>
        /// Actually executes/saves the whole query results in Data.
        /// Applies the IdentityControl to the underlying DataAdapter.
        /// </summary>
        /// <param name="identityControl">Allow or not the changing of identities in rows</param>
        /// <returns>A new identity value if isNewRow was true and identityControl was not ForceUnchanged</returns>
        public int Update(IdentityControl identityControl)
        {

            // Allow default case related to no table name hint
            return Update(identityControl, null);

        }

        private void traceUpdateSql(string query, bool before)
        {
            // Trace
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSql(
                "UPDATE of row '" + DumpBuilder.Dump(Row) + "' based upon query",
                query, before,
                GetTableFromDataSet(DataSet));
        }

        protected static void TraceSql(string query, bool before, DataTable table)
        {
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSql(query, before, table);
        }

        protected static void TraceSql(IDbCommand cmd, bool before, DataTable table)
        {
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSql(cmd, before, table);
        }

        protected static void TraceSqlError(string query, Exception x)
        {
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSqlError(query, x);
        }

        protected static void TraceSqlError(IDbCommand cmd, Exception x)
        {
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSqlError(cmd, x);
        }

        protected static CommandType DetectCommandType(string sql)
        {
            return AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.DetectCommandType(sql);
        }

        protected static DataTable GetTableFromDataSet(DataSet dataSet)
        {
            // This returns null rather than throwing when there is no DataSet or it has no tables,
            // so tracing still works before Open has filled anything.
            return
                dataSet == null || dataSet.Tables.Count <= 0 ?
                null :
                dataSet.Tables[0];
        }

        private void traceUpdateSqlError(string query, Exception x)
        {
            // Trace
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSqlError(
                "UPDATE of row '" + DumpBuilder.Dump(Row) + "' based upon query",
                query, x);
        }

        private void traceUpdateSqlError(IDbCommand cmd, Exception x)
        {
            // Trace
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSqlError(
                "UPDATE of row '" + DumpBuilder.Dump(Row) + "' based upon SP",
                cmd, x);
        }

        #endregion

        #region Update helper methods

        /// <summary>
        /// Actually executes/saves the whole query results in Data.
        /// Applies the IdentityControl to the underlying DataAdapter.
        /// </summary>
        /// <param name="identityControl">Allow or not the changing of identities in rows</param>
        /// <param name="hintTableName">Hint name of table for evenutal later identity calculation</param>
        /// <returns>A new identity value if isNewRow was true and identityControl was not ForceUnchanged</returns>
        public int Update(IdentityControl identityControl, string hintTableName)
        {
            // A failure inside the adapter update is reported to QueryErrorOccurred listeners.
            // Unless a listener leaves ContinueMode at Fail, execution falls through to the
            // success trace, the cache invalidation and the identity fetch, as if the save had
            // worked.
            try
            {
                // Specify the continue on error if we have updater information
                if (_updaterInformation != null)
                    DataAdapter.ContinueUpdateOnError = _updaterInformation.ContinueUpdateOnError;

                // Remember identity control
                _identityControlForNextUpdate = identityControl;

                // Invoke last update with given parameters
                DataAdapter.Update(DataSet);

                // Handle eventual errors on rows
                checkHandleRowErrors(DataSet);

            }
            catch (Exception x)
            {

                // Check if query or command
                if (_query != null)
                    traceUpdateSqlError(_query, x);
                else
                    traceUpdateSqlError(_command, x);

                // Notify a possible exceptional condition user's code happen
                QueryErrorOccurredEventArgs args = new QueryErrorOccurredEventArgs(x, 0);
                // The event args are created with 0 as their second argument, and listeners may
                // change ContinueMode before the check below reads it.
                OnQueryErrorOccurred(args);

                // Throw if not told to continue
                if (args.ContinueMode == ErrorContinueMode.Fail)
                    throw;

            }

            // Trace update success
            traceUpdateSql("Updated successfully.", false);

            // Invalidate eventual objects in cache
            if (_cacheManager != null)
                _cacheManager.InvalidateData(_associatedTransactionScope == null ? 0 : _associatedTransactionScope.GetHashCode(), _relatedObjectNames);

            // Only get identity when needed
            if (identityControl == IdentityControl.Allow)
            {
                // The database type is taken from the connection the adapter actually used, not
                // from ConnectionString, so an updater opened with an explicit connection string
                // decides by that string. The lookup goes through the OleDb closed generic of the
                // querier, whose static CSManager serves every provider type here.
                DatabaseType dbType = AdoNetBaseQuerier<OleDbCommand, OleDbConnection, OleDbDataAdapter, OleDbParameter>.CSManager.CheckGet(new SmartConnectionString(Connection.ConnectionString)).DatabaseType;
                // For OleDb no identity query is run; the value comes from _lastIdentityValue,
                // which this class never sets. A derived class must fill it during the update, or
                // callers get 0 or a value left over from an earlier insert.
                if (dbType == DatabaseType.OleDb)
                {
                    return _lastIdentityValue;
                }
                // The hint table name is passed through as given, so with the plain
                // Update(IdentityControl) overload it is null rather than the "Table1" default
                // used by the parameterless GetIdentity overloads.
                return GetIdentity(hintTableName);

            }

            // Return non identity for data update/insert, or when identity change prevention is used
            return 0;

        }

        /// <summary>
        /// Checks the dataset tables for rows which errors handling ability to notify user's code, then throws/notify users.
        /// </summary>
        /// <param name="dataSet"></param>
        private void checkHandleRowErrors(DataSet dataSet)
        {
            // Check dataset
            if (dataSet != null)
            {

                // List old errors found
                List<string> rowUpdateErrors = new List<string>();

                // Build the row errors
                foreach (DataTable table in dataSet.Tables)
                {
                    // Row errors are gathered from every table in the DataSet, not only from the
                    // first table that Table exposes, and each one is traced on its own.
                    foreach (DataRow row in table.Rows)
                    {
                        // Get the row error
                        string rowError = row.RowError;
                        if (!string.IsNullOrEmpty(rowError))
                        {
                            rowUpdateErrors.Add(rowError);

                            // Trace error
                            Exception exTrace = new Exception(rowError);

                            // Check if query or command
                            if (_query != null)
                                traceUpdateSqlError(_query, exTrace);
                            else
                                traceUpdateSqlError(_command as IDbCommand, exTrace);

                        }
                    }
                }

                // Check if we have row errors
                if ((rowUpdateErrors.Count > 0) && (_updaterInformation != null))
                {

                    // Build error message(s)
                    UpdateErrorOccurredEventArgs args = new UpdateErrorOccurredEventArgs(rowUpdateErrors.ToArray());

                }
                
            }
        }

        /// <summary>
        /// Actually executes/saves the whole query results in Data.
        /// Applies the IdentityControl to the underlying DataAdapter.
        /// </summary>
        /// <returns>A new identity value if isNewRow was true</returns>
        public int Update()
        {

            // Allow default case related to no table name hint
            return Update(IdentityControl.Allow);

        }

        /// <summary>
        /// Actually executes/saves the whole query results in Data.
        /// Applies the IdentityControl to the underlying DataAdapter.
        /// </summary>
        /// <param name="hintTableName">Hint name of table for evenutal later identity calculation</param>
        /// <returns>A new identity value if isNewRow was true</returns>
        public int Update(string hintTableName)
        {

            // Allow identity retrieval with the given table name hint
            return Update(IdentityControl.Allow, hintTableName);

        }

        /// <summary>
        /// Actually executes/saves the whole query results in Data.
        /// Retrieves a new identity into id if id is not positive, otherwise prevents identity changes.
        /// </summary>
        /// <param name="id">Current identity, receives the new identity for a new row</param>
        /// <param name="hintTableName">Hint name of table for evenutal later identity calculation</param>
        public void Update(ref int id, string hintTableName)
        {

            // New row: fetch the identity
            if (id <= 0)
            {
                id = Update(IdentityControl.Allow, hintTableName);
                return;
            }

            // Existing row: keep identities unchanged
            Update(IdentityControl.ForceUnchanged, hintTableName);

        }

        #endregion

        #region GetIdentity Stuff

        /// <summary>
        /// Evaluates the identity to apply to a newly inserted row using the last used existing connection.
        /// </summary>
        /// <returns>The evaluated identity from current existing connection</returns>
        public int GetIdentity()
        {
            // Invoke next version
            return GetIdentity(Connection, _TABLENAME);
        }

        /// <summary>
        /// Evaluates the identity to apply to a newly inserted row using a specified connection.
        /// </summary>
        /// <param name="connection">Connection to currently existing connection to use</param>
        /// <returns>The evaluated identity from current connection</returns>
        public int GetIdentity(DbConnection connection)
        {
            // Invoke next version
            return GetIdentity(connection, _TABLENAME);
        }

        /// <summary>
        /// Evaluates the identity to apply to a newly inserted row using the last used existing connection.
        /// </summary>
        /// <param name="tableName">Table name to use for identity sql generation</param>
        /// <returns>The evaluated identity from current existing connection</returns>
        public int GetIdentity(string tableName)
        {
            // Invoke next version
            return GetIdentity(Connection, tableName);
        }

        /// <summary>
        /// Evaluates the identity to apply to a newly inserted row using a specified connection.
        /// </summary>
        /// <param name="connection">Connection to currently existing connection to use</param>
        /// <param name="tableName">Table name to use for identity sql generation</param>
        /// <returns>The evaluated identity</returns>
        public int GetIdentity(DbConnection connection, string tableName)
        {

            // Open connection if not
            if (connection.State == ConnectionState.Closed)
                connection.Open();

            // Compute identity sql
            string identitySql = GetIdentitySelectSql(connection, tableName);

            // Store value to return
            int id = 0;

            // Trace
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSql(identitySql, true, null);

            // Execute it
            try
            {

                // This rewrite reads the updater's ConnectionString, while the command runs on the
                // connection argument. If the two point to different databases, the SQL is adapted
                // for one and executed on the other.
                identitySql = AdoNetBaseQuerier<OleDbCommand, OleDbConnection, OleDbDataAdapter, OleDbParameter>.CSManager.CheckGet(ConnectionString).ReplaceQueryBoolean(identitySql);

                // Fire event to signal replacement
                ReplaceSpecificSqlEventArgs replaceSpecificSqlEventArgs = new ReplaceSpecificSqlEventArgs(identitySql);
                // Listeners on the associated querier may replace the SQL text. The text after
                // this call is what gets executed, so replacement must happen before the command
                // is built. This throws if no querier was associated.
                OnReplaceSpecificSql(replaceSpecificSqlEventArgs);

                // Build the commandtext
                identitySql = replaceSpecificSqlEventArgs.Sql;

                // Build the command to execute
                TCommand cmd = new TCommand();
                // A fresh command is created per call and is not disposed here.
                cmd.CommandText = identitySql;
                // If the connection was opened above because it was closed, it is left open after
                // this method returns.
                cmd.Connection = connection;

                // Check if we need to add transaction to command
                CheckSetCommandTransaction(_associatedTransactionScope, cmd);

                // Execute it
                object scalar = cmd.ExecuteScalar();

                // Fetch the result
                if (scalar != null && scalar != DBNull.Value)
                    id = Convert.ToInt32(scalar);

            }
            catch (Exception x)
            {

                // Log error
                AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSqlError(identitySql, x);

                // Notify a possible exceptional condition user's code happen
                QueryErrorOccurredEventArgs args = new QueryErrorOccurredEventArgs(x, 0);
                OnQueryErrorOccurred(args);

                // Throw if not told to continue
                if (args.ContinueMode == ErrorContinueMode.Fail)
                    throw;

            }

            // Trace
            AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter>.TraceSql(identitySql, false, null);

            // Return to caller
            return id;

        }

        #endregion

        #region Public and protected properties

        /// <summary>
        /// Gets/sets the UpdateBatchSize property of the underlying DataAdapter.
        /// </summary>
        public int UpdateBatchSize
        {
            get
            {
                return DataAdapter.UpdateBatchSize;
            }
            set
            {
                DataAdapter.UpdateBatchSize = value;
            }
        }

        /// <summary>
        /// Gets a specified row from a specified index.
        /// Wrapper to Rows collection property.
        /// </summary>
        public DataRow this[int index]
        {
            get
            {
                return Table.Rows[index];
            }
        }

        /// <summary>
        /// Gets the first container table or null on DataSet.
        /// </summary>
        public DataTable Table
        {
            get
            {
                // Only the first table is exposed. NewRow, AddRow, the indexer and Row all throw
                // if nothing has been opened yet, because this returns null.
                if (DataSet == null || DataSet.Tables == null || DataSet.Tables.Count <= 0)
                    return null;
                else
                    return DataSet.Tables[0];
            }
        }

        /// <summary>
        /// Gets the first row from the first table or null if table nor row are null.
        /// </summary>
        public DataRow Row
        {
            get
            {
                DataTable table = Table;
                // Row is always the first row of the first table, so HasRow is false for an empty
                // result and CheckGetOrAddNewRow then appends a new row.
                if (table == null || table.Rows == null || table.Rows.Count <= 0)
                    return null;
                else
                    return table.Rows[0];
            }
        }

        /// <summary>
        /// Returns true if Row property is not null, false otherwise.
        /// </summary>
        public bool HasRow
        {
            get
            {
                return Row != null;
            }
        }

        /// <summary>
        /// Returns result table's Rows collection or null is no collection are available.
        /// </summary>
        public DataRowCollection Rows
        {
            get
            {
                DataTable table = Table;
                if (table == null || table.Rows == null)
                    return null;
                else
                    return table.Rows;
            }
        }

        /// <summary>
        /// SmartConnectionString being used by this updater
        /// </summary>
        public SmartConnectionString ConnectionString { get; set; }

        /// <summary>
        /// DbConnection being used by this updater
        /// </summary>
        public TConnection Connection { get; set; }

        /// <summary>
        /// DbDataAdapter being used by this updater
        /// </summary>
        public TDataAdapter DataAdapter { get; set; }

        /// <summary>
        /// DataSet being used by this updater
        /// </summary>
        public DataSet DataSet { get; set; }

        /// <summary>
        /// DbCommandBuilder being used by this updater
        /// </summary>
        public DbCommandBuilder CommandBuilder { get; set; }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Immediate closing/disposing of updater's connection.
        /// </summary>
        /// <remarks>
        /// Does nothing if updater is associated with a transaction scope.
        /// In this last case, transaction scope is responsible for closing/dispoding connection,
        /// after having tried to commit/rollback a transaction depending on execution errors or not.
        /// </remarks>
        public void Dispose()
        {
            // Finalization is suppressed before disposing, so the cleanup in doDispose runs once
            // through this path. Calling Dispose twice still repeats doDispose, and tryDispose
            // absorbs any ObjectDisposedException that results.
            GC.SuppressFinalize(this);
            doDispose();
        }

        private void doDispose()
        {

            // Keep backward compatibility checks
            if (DataSet != null)
            {

                // Dispose the dataset
                tryDispose(DataSet);

            }

            // Keep backward compatibility checks
            if (_command != null)
            {

                // Dispose the command object
                tryDispose(_command);

            }

            // Keep backward compatibility checks
            if (DataAdapter != null)
            {

                // Dispose the adapter
                tryDispose(DataAdapter);

            }

            // Keep backward compatibility checks
            if (CommandBuilder != null)
            {

                // Dispose the builder
                tryDispose(CommandBuilder);
                
            }

            // Keep backward compatibility checks
            if (Connection != null)
            {

                // Check if we can dispose of the connection
                if (AssociatedTransactionScope == null)
                    // Not within a transaction scope
                    // Tries to close/dispose the connection
                    tryDispose(Connection);

                // Reset to "disposed" state
                Connection = null;
            }

            // The lock guard is disposed last, so the lock taken in Initialize is held until every
            // other resource has been released.
            if (_lockGuard != null)
            {

                // Dispose of sync lock
                tryDispose(_lockGuard);

            }

        }

        /// <summary>
        /// Only ObjectDisposedException is swallowed; any other exception thrown while disposing
        /// propagates out of doDispose, and the members after it are then not released.
        /// </summary>
        private bool tryDispose(IDisposable obj)
        {

            // Try disposition
            try
            {

                // No problem
                obj.Dispose();
                // Clearing the parameter only affects the local copy; the caller's field or
                // property still references the disposed object.
                obj = null;
                return true;

            }
            catch (ObjectDisposedException)
            {

                // No problem
                return false;

            }

        }

        #endregion

        #region Protected and public properties

        /// <summary>
        /// Gets the querier associated with this updater or null if hasent one.
        /// </summary>
        public IAdoNetQuerier AssociatedQuerier
        {
            get
            {
                return _associatedQuerier;
            }
        }

        /// <summary>
        /// Gets the transaction scope associated with this updater or null if hasent one.
        /// </summary>
        public IAdoNetTransactionScope AssociatedTransactionScope
        {
            get
            {
                return _associatedTransactionScope;
            }
        }

        #endregion

        #region Private and protected attributes

        private IAdoNetQuerier _associatedQuerier;
        private IAdoNetTransactionScope _associatedTransactionScope;

        private static readonly AdoNetUpdaterInformation _defaultUpdaterInformation = new AdoNetUpdaterInformation();
        protected string _query;
        protected TCommand _command;
        protected int _lastIdentityValue;
        protected IdentityControl _identityControlForNextUpdate;
        private DataCacheManager _cacheManager;
        private IList<string> _relatedObjectNames;
        private AdoNetUpdaterInformation _updaterInformation;
        private AdoNetLockGuard _lockGuard;

        #endregion

        #region Missing provider and evaluated methods

        public abstract void Open(SmartConnectionString connectionString, string query);

        public abstract void Open(SmartConnectionString connectionString, string spName, IAdoNetParameterCollection spParameters);

        public abstract void Open(IAdoNetTransactionScope transactionScope, string query);

        public abstract void Open(IAdoNetTransactionScope transactionScope, string spName, IAdoNetParameterCollection spParameters);

        public abstract void Open(DataCacheInformation cacheInformation, IAdoNetTransactionScope transactionScope, string query);

        public abstract void Open(DataCacheInformation cacheInformation, IAdoNetTransactionScope transactionScope, string spName, IAdoNetParameterCollection spParameters);
        
        public abstract void Open(DataCacheInformation cacheInformation, string spName, IAdoNetParameterCollection spParameters);

        public abstract void Open(DataCacheInformation cacheInformation, string sql);

        protected abstract string GetIdentitySelectSql(DbConnection connection, string tableName);

        /// <summary>
        /// Gets or set the lock object for this instance.
        /// </summary>
        public abstract object LockObject { get; set; }

        /// <summary>
        /// The quote prefix to apply to table/column names.
        /// </summary>
        public abstract string QuotePrefix { get; }
        
        /// <summary>
        /// The quote suffix to apply to table/column names.
        /// </summary>
        public abstract string QuoteSuffix { get; }

        #endregion

        #region DataSet handling

        /// <summary>
        /// Checks if we have transaction informationb in associated TransactionScope and then places transaction into associated DbCommand
        /// </summary>
        /// <param name="transactionScope">transaction scope to use</param>
        /// <param name="command">command to place transaction into</param>
        protected void CheckSetCommandTransaction(IAdoNetTransactionScope transactionScope, DbCommand command)
        {
            // Only a transaction the scope has actually begun is attached; a scope without one
            // leaves the command's transaction untouched, so it runs outside any transaction on
            // that connection.
            if (command != null && transactionScope != null && transactionScope.HasTransaction)
            {
                command.Transaction = transactionScope.Transaction;
            }
        }

        private AdoNetLockGuard lockCheck()
        {
            // Make a lock guard around the lock object if not already made
            return new AdoNetLockGuard(LockObject);
        }

        #endregion

    }
}
