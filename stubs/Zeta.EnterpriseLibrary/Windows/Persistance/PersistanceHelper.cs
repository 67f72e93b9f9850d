// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zeta.EnterpriseLibrary.Windows.Persistance;

namespace Zeta.EnterpriseLibrary.Windows.Persistance
{
	/// <summary>
	/// Where name/value pairs are kept between runs.
	/// </summary>
	public interface IPersistentPairStorage
	{
		void PersistValue(string name, string value);

		string RetrieveValue(string name);
	}

	/// <summary>
	/// Saves and restores values of the program's user settings through the configured storage.
	/// </summary>
	public static class PersistanceHelper
	{
		public static IPersistentPairStorage Storage { get; set; }

		public static object RestoreValue(string name, object defaultValue)
		{
			return Storage?.RetrieveValue(name) ?? defaultValue;
		}

		public static void SaveValue(string name, object value)
		{
			Storage?.PersistValue(name, value?.ToString());
		}
	}
}

namespace Zeta.EnterpriseLibrary.Windows
{
	/// <summary>
	/// Keeps the pairs in an XML file in the user's roaming application data folder.
	/// </summary>
	public class WindowsUserSettingsStorage : IPersistentPairStorage
	{
		private readonly object _lock = new object();

		public WindowsUserSettingsStorage()
			: this(Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName),
				"UserSettings.xml"))
		{
		}

		public WindowsUserSettingsStorage(string filePath)
		{
			FilePath = filePath;
		}

		public string FilePath { get; }

		public void PersistValue(string name, string value)
		{
			lock (_lock)
			{
				var values = read();
				if (value == null)
				{
					values.Remove(name);
				}
				else
				{
					values[name] = value;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				new XElement("settings", values.Select(p => new XElement("setting", new XAttribute("name", p.Key), p.Value))).Save(FilePath);
			}
		}

		public string RetrieveValue(string name)
		{
			lock (_lock)
			{
				return read().TryGetValue(name, out string value) ? value : null;
			}
		}

		private Dictionary<string, string> read()
		{
			if (!File.Exists(FilePath))
			{
				return new Dictionary<string, string>();
			}
			return XElement.Load(FilePath).Elements("setting").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
		}
	}
}
