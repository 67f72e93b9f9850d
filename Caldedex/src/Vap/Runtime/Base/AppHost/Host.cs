/*
 * Bundles the application-wide services: settings, DboManager, string resources, cache manager,
 * data querier and updater info. InitializeInstance creates them, then calls the initDatabase and
 * initDatabaseCache hooks. Those hooks do nothing here, so the querier and cache setup are left to
 * derived classes. Current gives the static instance, or inside a web request the one stored in
 * the session.
 */
using Caldedex.Vap.Runtime.BusinessLogic;
using Caldedex.Vap.Runtime.DataLayer.StringResources;
using Caldedex.Vap.Runtime.Helper;

using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data.Common;

namespace Caldedex.Vap.Runtime.Base.AppHost
{
	public class Host
	{
		protected static Host _host;

		private HostSettings				_settings;

		protected HostSession	                _session;

		private	StringResources					_resMan;
		private DboManager						_dboManager;

		protected DataCacheManager				_cacheManager;
		protected IAdoNetQuerier				_dataQuerier;
		protected AdoNetUpdaterInformation		_dataUpdaterInfo;

		public void InitializeInstance()
		{
			// In design mode nothing is created, so every property stays null.
			if (ApplicationHelper.IsDesignMode)
				return;

			_dboManager = new DboManager();

			_settings = new HostSettings();
			_cacheManager = new DataCacheManager();

			_dataUpdaterInfo = new AdoNetUpdaterInformation(false);
			_resMan = new StringResources();

			initDatabase();
			initDatabaseCache();
		}

		/// <summary>
		/// Inside a web request the session entry overwrites the static field on each access, even
		/// when the entry is missing, and a missing entry then throws. Outside the web, the static
		/// field must already be set.
		/// </summary>
		public static Host Current
		{
            get
            {
                Host host = _host;
                if (System.Web.HttpContext.Current != null)
                    _host = host = System.Web.HttpContext.Current.Session["Caldedex.Vap.AppHost.Host.Current"] as Host;
                if (host == null)
                    throw new System.Exception("Host not initialized. Please call Host.Initialize() at the start of your application.");
                return host;
            }
		}

		public HostSettings Settings
		{
			get { return _settings; }
		}

		public HostSession Session
		{
			get { return _session; }
		}

		public DboManager DboManager
		{
			get { return _dboManager; }
		}

		public IAdoNetQuerier DataQuerier
		{
			get { return _dataQuerier; }
		}

		public AdoNetUpdaterInformation DataUpdaterInfo
		{
			get { return _dataUpdaterInfo; }
		}

		#region Resource Manager

		public StringResources ResMan
		{
			get { return _resMan; }
		}

		#endregion

		#region Database

		protected virtual void initDatabase()
		{}

		protected virtual void initDatabaseCache()
		{}

		#endregion
	}
}
