// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.IO;

namespace Zeta.EnterpriseLibrary.Logging
{
	public delegate string FindConfigurationFilePathEventHandler(object sender);

	/// <summary>
	/// Appends log entries to a file named after the program's configuration file, in the user's
	/// local application data folder.
	/// </summary>
	public sealed class LogCentral
	{
		private static readonly LogCentral _current = new LogCentral();
		private readonly object _lock = new object();

		public static event FindConfigurationFilePathEventHandler FindConfigurationFilePath;

		public static LogCentral Current => _current;

		public string LogFilePath
		{
			get
			{
				string configFile = FindConfigurationFilePath?.Invoke(null) ?? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
				string name = Path.GetFileNameWithoutExtension(configFile ?? AppDomain.CurrentDomain.FriendlyName);
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name + ".log");
			}
		}

		public void LogDebug(string message)
		{
			write("DEBUG", message, null);
		}

		public void LogInfo(string message)
		{
			write("INFO", message, null);
		}

		public void LogWarn(string message, Exception x = null)
		{
			write("WARN", message, x);
		}

		public void LogError(Exception x)
		{
			write("ERROR", x?.Message, x);
		}

		public void LogError(string message, Exception x = null)
		{
			write("ERROR", message, x);
		}

		private void write(string level, string message, Exception x)
		{
			string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}{4}", DateTime.Now, level, message, x == null ? string.Empty : Environment.NewLine, x);
			lock (_lock)
			{
				string path = LogFilePath;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.AppendAllText(path, line + Environment.NewLine);
			}
		}
	}
}
