using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows;
using Caldedex.Vap.Reflib;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Windows;
using Zeta.EnterpriseLibrary.Windows.Persistance;

namespace Caldedex.Vap.Runtime.Windows.AppHost
{
	/// <summary>
	/// Host of the desktop program: settings from the program's configuration and the persisted user
	/// settings, the SQLite catalogue, the string resources and the refrigerant library.
	/// </summary>
	public class Host : BLL.Base.AppHost.Host
	{
		/// <summary>
		/// The catalogue is made from these scripts (beside the program) when its file is still empty.
		/// </summary>
		private static readonly string[] CatalogueScripts = { "Catalogue.schema.sql", "Catalogue.data.sql" };

		public Host()
			: base(new DesktopContext())
		{
		}

		/// <summary>
		/// Creates the host, sets it as <see cref="BLL.Base.AppHost.Host.Current"/> and initializes it.
		/// </summary>
		public static void Initialize()
		{
			if (PersistanceHelper.Storage == null)
			{
				PersistanceHelper.Storage = new WindowsUserSettingsStorage();
			}
			var host = new Host();
			host.InitializeInstance();
			_host = host;
		}

		/// <summary>
		/// Whether the user's check mode, interval and last check date make an update check due.
		/// </summary>
		public new static bool CheckForUpdatesIsDue
		{
			get { return ((IVapHost)Current).CheckForUpdatesIsDue; }
		}

		/// <summary>
		/// Checks for a newer version and tells the user when there is one; with
		/// <paramref name="showIfUpToDate"/> (the user asked) also when there is none.
		/// </summary>
		public static void DoCheckForUpdates(bool showIfUpToDate)
		{
			var host = (Host)Current;
			string latestVersion;
			bool isNewer;
			try
			{
				isNewer = host.IsNewerVersionAvailable(ConfigurationManager.AppSettings["UpdateCheckUrl"], out latestVersion);
			}
			catch (WebException x)
			{
				host.Loggger.LogWarning("Check for updates failed.", x);
				if (showIfUpToDate)
				{
					MessageBox.Show(host.ResMan["Vap.Update.CheckFailed"], host.Settings.ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				return;
			}
			if (isNewer)
			{
				MessageBox.Show(string.Format(host.ResMan["Vap.Update.NewVersionAvailable"], latestVersion), host.Settings.ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Information);
			}
			else if (showIfUpToDate)
			{
				MessageBox.Show(host.ResMan["Vap.Update.NoNewVersion"], host.Settings.ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Reads the latest version from the address (absolute, or relative to the program's folder),
		/// compares it with the program's version and remembers the date of this check.
		/// </summary>
		public bool IsNewerVersionAvailable(string versionAddress, out string latestVersion)
		{
			using (var client = new WebClient())
			{
				latestVersion = client.DownloadString(new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), versionAddress)).Trim();
			}
			Settings.UserLastCheckForUpdate = DateTime.Now;
			return new Version(latestVersion) > new Version(Settings.ApplicationVersionFull ?? "0.0");
		}

		protected override void initLogging()
		{
			_logger = new LogCentralLogging();
		}

		protected override void initSettings()
		{
			_settings = new HostSettings(this, null);
			_settings.InitializeVersion(null);
		}

		/// <summary>
		/// Opens the catalogue named by the connection string "ConnectionString", makes it from the
		/// scripts when it is empty, then the data access of the base host and the refrigerant library.
		/// </summary>
		protected override void initDatabase()
		{
			var querier = new VapSqliteDataQuerier();
			querier.Init(new SmartConnectionString(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString));
			if (Convert.ToInt32(querier.ExecuteValue("SELECT COUNT(*) FROM sqlite_master")) == 0)
			{
				string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
				foreach (string script in CatalogueScripts)
				{
					querier.ExecuteNonQuery(File.ReadAllText(Path.Combine(folder, script)));
				}
			}
			_dataQuerier = querier;
			base.initDatabase();
			ReflibAny.Initialize(ConfigurationManager.AppSettings["AserepRefPath"]);
		}
	}
}
