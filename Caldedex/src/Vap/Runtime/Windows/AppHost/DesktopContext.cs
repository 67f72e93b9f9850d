using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Windows.Persistance;

namespace Caldedex.Vap.Runtime.Windows.AppHost
{
	/// <summary>
	/// What the settings read from a web request, on the desktop: the session lives as long as the
	/// program, the cookie values are the user settings persisted between runs.
	/// </summary>
	public class DesktopContext : IVapHttpContext
	{
		private readonly Dictionary<string, object> _session = new Dictionary<string, object>();

		public void SetSessionValue(string key, object value)
		{
			_session[key] = value;
		}

		public object GetSessionValue(string key)
		{
			return _session.TryGetValue(key, out object value) ? value : null;
		}

		public void SetCookieValue(string name, string key, string value)
		{
			PersistanceHelper.SaveValue(name + "." + key, value);
		}

		public string GetCookieValue(string name, string key)
		{
			return (string)PersistanceHelper.RestoreValue(name + "." + key, null);
		}

		public string GetFirstUserLanguage()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		/// <summary>
		/// "~/Data" is the folder Data beside the program.
		/// </summary>
		public string ServerMapPath(string path)
		{
			string relative = path.TrimStart('~').TrimStart('/', '\\').Replace('/', Path.DirectorySeparatorChar);
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative);
		}

		public string GetQueryStringValue(string key)
		{
			return null;
		}
	}
}
