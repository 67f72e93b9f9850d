/*
 * Logging contract with info, warning, error and debug levels; warnings and errors can carry an
 * exception.
 */
using System;

namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
	public interface IVapLogging
	{
		void LogInfo(string message);
		void LogWarning(string message);
		void LogWarning(string message, Exception ex);
		void LogError(string message);
		void LogError(Exception ex);
		void LogDebug(string message);
		void LogError(string message, Exception ex);
	}
}
