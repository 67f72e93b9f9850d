// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data.Common;

namespace Zeta.EnterpriseLibrary.Data.Base
{
	/// <summary>
	/// Runs SQL text or stored procedures over an ADO.NET provider and returns tables, rows and values,
	/// answering from the cache manager where one is set and the call names its related objects.
	/// </summary>
	public abstract class AdoNetBaseQuerier<TCommand, TConnection, TDataAdapter, TParameter> : IAdoNetQuerier
		where TCommand : DbCommand, new()
		where TConnection : DbConnection, new()
		where TDataAdapter : DbDataAdapter, new()
		where TParameter : DbParameter, new()
	{
		/// <summary>
		/// The name of the connection string in the configuration that a querier starts with.
		/// </summary>
		public const string DefaultConnectionStringName = "ConnectionString";

		protected AdoNetBaseQuerier()
		{
			ConnectionString = InitializeConnectionString();
		}

		public static SmartConnectionString InitializeConnectionString()
		{
			var setting = ConfigurationManager.ConnectionStrings[DefaultConnectionStringName];
			return setting == null ? null : new SmartConnectionString(setting.ConnectionString);
		}

		/// <summary>
		/// Gives AdoNetBaseQuerier&lt;...&gt;.CSManager.CheckGet(...) to callers.
		/// </summary>
		public class CSManager : Common.CSManager
		{
		}

		public SmartConnectionString ConnectionString { get; set; }

		public DataCacheManager CacheManager { get; private set; }

		public virtual object LockObject { get; set; }

		public int NumberOfPerformedQueries { get; set; }

		public int NumberOfQueriesFromDatabase { get; set; }

		public virtual string QuotePrefix => null;

		public virtual string QuoteSuffix => null;

		public void Initialize(DataCacheManager cacheManager)
		{
			CacheManager = cacheManager;
		}

		/// <summary>
		/// Nothing in the program rewrites SQL, so the SQL runs as it is.
		/// </summary>
		public void NotifyReplaceSpecificSql(ReplaceSpecificSqlEventArgs eventArgs)
		{
		}

		public DbConnection CreateConnection()
		{
			return new TConnection { ConnectionString = ConnectionString.ConnectionString };
		}

		public abstract IAdoNetParameterCollection CreateParameterCollection(params DbParameter[] parameters);

		public abstract IAdoNetTransactionScope CreateTransactionScope();

		public abstract IAdoNetUpdater CreateUpdater();

		#region Execute

		public DataTable ExecuteTable(string spName)
		{
			return ExecuteTable(spName, null, null);
		}

		public DataTable ExecuteTable(string spName, DataCacheInformation dataCacheInformation)
		{
			return ExecuteTable(spName, null, dataCacheInformation);
		}

		public DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters)
		{
			return ExecuteTable(spName, spParameters, null);
		}

		public DataTable ExecuteTable(string spName, IAdoNetParameterCollection spParameters, DataCacheInformation dataCacheInformation)
		{
			NumberOfPerformedQueries++;
			string key = CacheManager == null || dataCacheInformation == null ? null : cacheKey(spName, spParameters);
			DataTable table = key == null ? null : CacheManager.Get(key);
			if (table != null)
			{
				return table;
			}
			NumberOfQueriesFromDatabase++;
			table = new DataTable();
			run(spName, spParameters, command =>
			{
				using (var adapter = new TDataAdapter { SelectCommand = command })
				{
					adapter.Fill(table);
				}
				return null;
			});
			if (key != null)
			{
				CacheManager.Put(key, dataCacheInformation, table);
			}
			return table;
		}

		public DataRow ExecuteRow(string spName)
		{
			return ExecuteRow(spName, null, null);
		}

		public DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters)
		{
			return ExecuteRow(spName, spParameters, null);
		}

		public DataRow ExecuteRow(string spName, IAdoNetParameterCollection spParameters, DataCacheInformation dataCacheInformation)
		{
			DataTable table = ExecuteTable(spName, spParameters, dataCacheInformation);
			return table.Rows.Count > 0 ? table.Rows[0] : null;
		}

		public object ExecuteValue(string spName)
		{
			return ExecuteValue(spName, null, null);
		}

		public object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection)
		{
			return ExecuteValue(spName, adoNetParameterCollection, null);
		}

		public object ExecuteValue(string spName, IAdoNetParameterCollection adoNetParameterCollection, DataCacheInformation dataCacheInformation)
		{
			DataRow row = ExecuteRow(spName, adoNetParameterCollection, dataCacheInformation);
			return row == null || row[0] == DBNull.Value ? null : row[0];
		}

		public void ExecuteNonQuery(string spName)
		{
			ExecuteNonQuery(spName, null, null);
		}

		public void ExecuteNonQuery(string spName, IAdoNetParameterCollection adoNetParameterCollection)
		{
			ExecuteNonQuery(spName, adoNetParameterCollection, null);
		}

		/// <summary>
		/// Changes data, so cached results of the related objects are dropped afterwards.
		/// </summary>
		public void ExecuteNonQuery(string spName, IAdoNetParameterCollection adoNetParameterCollection, DataCacheInformation dataCacheInformation)
		{
			NumberOfPerformedQueries++;
			NumberOfQueriesFromDatabase++;
			run(spName, adoNetParameterCollection, command => command.ExecuteNonQuery());
			CacheManager?.InvalidateData(0, dataCacheInformation?.RelatedObjectNames);
		}

		private object run(string spName, IAdoNetParameterCollection parameters, Func<DbCommand, object> action)
		{
			string sql = CSManager.CheckGet(ConnectionString).ReplaceQueryBoolean(spName);
			using (DbConnection connection = CreateConnection())
			using (var command = new TCommand { CommandText = sql, Connection = connection, CommandType = DetectCommandType(sql) })
			{
				if (parameters != null)
				{
					foreach (DbParameter parameter in parameters)
					{
						command.Parameters.Add(parameter);
					}
				}
				TraceSql(command, true, null);
				try
				{
					connection.Open();
					object result = action(command);
					command.Parameters.Clear();
					TraceSql(command, false, null);
					return result;
				}
				catch (Exception x)
				{
					command.Parameters.Clear();
					TraceSqlError(command, x);
					throw;
				}
			}
		}

		private static string cacheKey(string sql, IAdoNetParameterCollection parameters)
		{
			return sql + "|" + (parameters == null ? string.Empty : string.Join("|", parameters.Select(p => p.ParameterName + "=" + Convert.ToString(p.Value))));
		}

		#endregion

		#region Parameters

		public DbParameter CreateParameter(string name, object value)
		{
			return CreateParameter(name, value, NullBehaviour.Default);
		}

		public DbParameter CreateParameter(string name, object value, NullBehaviour nullBehaviour)
		{
			return new TParameter { ParameterName = name, Value = DBHelper.WriteField(value, nullBehaviour) };
		}

		public DbParameter CreateParameter(string name, object value, DbType dataType)
		{
			return CreateParameter(name, value, dataType, NullBehaviour.Default);
		}

		public DbParameter CreateParameter(string name, object value, DbType dataType, NullBehaviour nullBehaviour)
		{
			DbParameter parameter = CreateParameter(name, value, nullBehaviour);
			parameter.DbType = dataType;
			return parameter;
		}

		public DbParameter CreateParameter(string name, object value, DbType dataType, int size)
		{
			return CreateParameter(name, value, dataType, size, NullBehaviour.Default);
		}

		public DbParameter CreateParameter(string name, object value, DbType dataType, int size, NullBehaviour nullBehaviour)
		{
			DbParameter parameter = CreateParameter(name, value, dataType, nullBehaviour);
			parameter.Size = size;
			return parameter;
		}

		public DbParameter CreateParameter(string name, object value, int size)
		{
			return CreateParameter(name, value, size, NullBehaviour.Default);
		}

		public DbParameter CreateParameter(string name, object value, int size, NullBehaviour nullBehaviour)
		{
			DbParameter parameter = CreateParameter(name, value, nullBehaviour);
			parameter.Size = size;
			return parameter;
		}

		#endregion

		#region Tracing

		/// <summary>
		/// A single word (a procedure name) runs as a stored procedure, anything else as SQL text.
		/// </summary>
		public static CommandType DetectCommandType(string sql)
		{
			string trimmed = (sql ?? string.Empty).Trim();
			return trimmed.Length > 0 && trimmed.IndexOfAny(new[] { ' ', '\t', '\r', '\n', ';' }) < 0
				? CommandType.StoredProcedure
				: CommandType.Text;
		}

		public static void TraceSql(string sql, bool before, DataTable table)
		{
			TraceSql("SQL", sql, before, table);
		}

		public static void TraceSql(IDbCommand command, bool before, DataTable table)
		{
			TraceSql("SQL", describe(command), before, table);
		}

		public static void TraceSql(string caption, string sql, bool before, DataTable table)
		{
			Trace.WriteLine(string.Format("{0} {1}: {2}{3}", before ? "Before" : "After", caption, sql,
				table == null || before ? string.Empty : " (" + table.Rows.Count + " rows)"), "Zeta.Data");
		}

		public static void TraceSqlError(string sql, Exception x)
		{
			TraceSqlError("SQL", sql, x);
		}

		public static void TraceSqlError(IDbCommand command, Exception x)
		{
			TraceSqlError("SQL", describe(command), x);
		}

		public static void TraceSqlError(string caption, IDbCommand command, Exception x)
		{
			TraceSqlError(caption, describe(command), x);
		}

		public static void TraceSqlError(string caption, string sql, Exception x)
		{
			Trace.WriteLine(string.Format("Error in {0}: {1}: {2}", caption, sql, x?.Message), "Zeta.Data");
		}

		private static string describe(IDbCommand command)
		{
			if (command == null)
			{
				return null;
			}
			var parameters = command.Parameters.Cast<IDataParameter>().Select(p => p.ParameterName + "=" + Convert.ToString(p.Value));
			return command.CommandText + " [" + string.Join(", ", parameters) + "]";
		}

		#endregion
	}

	/// <summary>
	/// The parameters of one command.
	/// </summary>
	public abstract class AdoNetBaseParameterCollection<TParameter> : IAdoNetParameterCollection
		where TParameter : DbParameter
	{
		private readonly List<DbParameter> _parameters = new List<DbParameter>();

		protected AdoNetBaseParameterCollection()
		{
		}

		protected AdoNetBaseParameterCollection(params DbParameter[] parameters)
		{
			if (parameters != null)
			{
				_parameters.AddRange(parameters);
			}
		}

		public int Count => _parameters.Count;

		public IEnumerator<DbParameter> GetEnumerator()
		{
			return _parameters.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// One open connection with a transaction, shared by the updaters opened in it. The program
	/// opens none, so there is no commit or rollback.
	/// </summary>
	public abstract class AdoNetBaseTransactionScope<TConnection> : IAdoNetTransactionScope
		where TConnection : DbConnection
	{
		private readonly IAdoNetQuerier _associatedQuerier;
		private DbConnection _connection;
		private DbTransaction _transaction;

		protected AdoNetBaseTransactionScope(IAdoNetQuerier associatedQuerier)
		{
			_associatedQuerier = associatedQuerier ?? throw new ArgumentNullException(nameof(associatedQuerier));
		}

		public bool HasTransaction => _transaction != null;

		public DbTransaction Transaction => _transaction;

		public DbConnection GetConnection()
		{
			if (_connection == null)
			{
				_connection = _associatedQuerier.CreateConnection();
				_connection.Open();
				_transaction = _connection.BeginTransaction();
			}
			return _connection;
		}
	}
}
