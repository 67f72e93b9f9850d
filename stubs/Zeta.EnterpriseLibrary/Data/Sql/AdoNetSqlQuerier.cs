// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System.Data.Common;
using System.Data.SqlClient;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Zeta.EnterpriseLibrary.Data.Sql
{
	/// <summary>
	/// Querier for SQL Server.
	/// </summary>
	public class AdoNetSqlQuerier : AdoNetBaseQuerier<SqlCommand, SqlConnection, SqlDataAdapter, SqlParameter>
	{
		public override IAdoNetParameterCollection CreateParameterCollection(params DbParameter[] parameters)
		{
			return new AdoNetSqlParameterCollection(parameters);
		}

		public override IAdoNetTransactionScope CreateTransactionScope()
		{
			return new AdoNetSqlTransactionScope(this);
		}

		/// <summary>
		/// The SQL Server updater is not part of this replacement: nothing in the program writes to SQL Server.
		/// </summary>
		public override IAdoNetUpdater CreateUpdater()
		{
			throw new System.NotSupportedException("Updating through the SQL Server querier is not available.");
		}

		public bool ContainsTable(string tableName)
		{
			return ExecuteValue("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName",
				CreateParameterCollection(CreateParameter("@TableName", tableName))) != null;
		}

		public override string QuotePrefix => "[";

		public override string QuoteSuffix => "]";

		private sealed class AdoNetSqlParameterCollection : AdoNetBaseParameterCollection<SqlParameter>
		{
			public AdoNetSqlParameterCollection(params DbParameter[] parameters)
				: base(parameters)
			{
			}
		}

		private sealed class AdoNetSqlTransactionScope : AdoNetBaseTransactionScope<SqlConnection>
		{
			public AdoNetSqlTransactionScope(IAdoNetQuerier querier)
				: base(querier)
			{
			}
		}
	}
}
