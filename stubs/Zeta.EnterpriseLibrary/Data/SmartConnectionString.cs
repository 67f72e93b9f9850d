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

		public override string ToString()
		{
			return ConnectionString;
		}
	}

	public enum IdentityControl
	{
		Allow,
		ForceUnchanged
	}

	public enum ErrorContinueMode
	{
		Fail,
		Continue
	}

	public delegate void QueryErrorOccurredEvent(object sender, QueryErrorOccurredEventArgs args);

	/// <summary>
	/// Raised when a query fails; a handler may set ContinueMode to go on instead of throwing.
	/// </summary>
	public class QueryErrorOccurredEventArgs : System.EventArgs
	{
		public QueryErrorOccurredEventArgs(System.Exception exception, int retryCount)
		{
			Exception = exception;
			RetryCount = retryCount;
		}

		public System.Exception Exception { get; }

		public int RetryCount { get; }

		public ErrorContinueMode ContinueMode { get; set; } = ErrorContinueMode.Fail;
	}
}
