/*
 * Passes every logging call of the host straight on to LogCentral.Current and adds nothing of its
 * own. Warnings go to LogWarn, and the other levels go to LogCentral's methods of the same name.
 */
using System;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Logging;

namespace Caldedex.Vap.Runtime.Windows.AppHost
{
	/// <summary>
	/// The host's logging, written by LogCentral.
	/// </summary>
	public class LogCentralLogging : IVapLogging
	{
		public void LogInfo(string message)
		{
			LogCentral.Current.LogInfo(message);
		}

		public void LogWarning(string message)
		{
			LogCentral.Current.LogWarn(message);
		}

		public void LogWarning(string message, Exception ex)
		{
			LogCentral.Current.LogWarn(message, ex);
		}

		public void LogError(string message)
		{
			LogCentral.Current.LogError(message);
		}

		public void LogError(Exception ex)
		{
			LogCentral.Current.LogError(ex);
		}

		public void LogDebug(string message)
		{
			LogCentral.Current.LogDebug(message);
		}

		public void LogError(string message, Exception ex)
		{
			LogCentral.Current.LogError(message, ex);
		}
	}
}
