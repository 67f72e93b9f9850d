// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
namespace Zeta.EnterpriseLibrary.Data
{
	/// <summary>
	/// An ADO.NET connection string.
	/// </summary>
	public class SmartConnectionString
	{
		public SmartConnectionString(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string ConnectionString { get; set; }
	}

	public enum IdentityControl
	{
		Allow,
		ForceUnchanged
	}

	public enum ErrorContinueMode
	{
		Fail
	}

	public delegate void QueryErrorOccurredEvent(object sender, QueryErrorOccurredEventArgs args);

	/// <summary>
	/// Raised when a query fails. ContinueMode stays Fail, so the error is thrown on.
	/// </summary>
	public class QueryErrorOccurredEventArgs : System.EventArgs
	{
		public QueryErrorOccurredEventArgs(System.Exception exception, int retryCount)
		{
		}

		public ErrorContinueMode ContinueMode { get; set; } = ErrorContinueMode.Fail;
	}
}
