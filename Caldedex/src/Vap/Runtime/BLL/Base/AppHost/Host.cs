/*
 * Holds the shared services of a running application (settings, string resources, the DBO manager,
 * data querier, transaction, updater information, logger and HTTP context) and hands them out
 * through read-only properties. InitializeInstance fills them in a fixed order by calling four
 * protected virtual factory methods, which a derived host can override; the base versions of
 * initLogging and initDatabaseCache do nothing. Until InitializeInstance has run, every property
 * except HttpContext returns null. One static instance is reached through Current, which throws
 * while none is set.
 */
using System;
using Caldedex.Vap.Runtime.DAL.Objects;
using Caldedex.Vap.Runtime.DAL.Managers;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;
using Caldedex.Vap.Runtime.DAL;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
    public class Host : IVapHost, IDisposable
    {
        #region Private variables
        /// <summary>
        /// Null until initSettings runs, so CheckForUpdatesIsDue throws a NullReferenceException if
        /// read before InitializeInstance.
        /// </summary>
        protected HostSettings _settings;
        private StringResources _resMan;
        private DboManager _dboManager;
        protected IVapDataQuerier _dataQuerier;
        protected IAdoNetTransactionScope _transaction;
        protected AdoNetUpdaterInformation _dataUpdaterInfo;
        protected IVapLogging _logger;
        /// <summary>
        /// Set once in the constructor and readonly, so unlike the other fields it is not cleared
        /// by Dispose.
        /// </summary>
        private readonly IVapHttpContext _httpContext;
        /// <summary>
        /// Shared by the whole process and read by Current; nothing in this class assigns it.
        /// </summary>
        protected static Host _host;
        #endregion Private Variables

        #region Construcotr & Dispose
        protected Host(IVapHttpContext httpContext)
        {
            _httpContext = httpContext;
        }
        /// <summary>
        /// Only drops the references so they can be collected; it calls Dispose on none of the
        /// objects it held.
        /// </summary>
        public void Dispose()
        {
            _settings = null;
            _resMan = null;
            _dboManager = null;
            _dataQuerier = null;
            _transaction = null;
            _dataUpdaterInfo = null;
            _logger = null;
        }
        #endregion

        #region Public
        /// <summary>
        /// Initialize all databinidng and dependencies necessary for proper execution
        /// </summary>
        public virtual void InitializeInstance()
        {
            // Overrides run in this order, so initDatabase and initDatabaseCache can rely on the
            // logger and Settings already being assigned.
            initLogging();
            initSettings();
            initDatabase();
            initDatabaseCache();
        }
        #endregion Public

        #region Interfaces
        /// <summary>
        /// The host of a desktop program, set once by its start.
        /// </summary>
        public static Host Current
        {
            get
            {
                // Throws a plain System.Exception instead of returning null, so callers fail at
                // the point of access.
                if (_host == null)
                    throw new System.Exception("Host not initialized. Please call Host.Initialize() at the start of your application.");
                return _host;
            }
        }
        public IVapLogging Loggger
        {
            get { return _logger; }
        }
        public DboManager DboManager
        {
            get { return _dboManager; }
        }
        public IVapDataQuerier DataQuerier
        {
            get { return _dataQuerier; }
        }
        public StringResources ResMan
        {
            get { return _resMan; }
        }
        /// <summary>
        /// Explicit interface member that returns the same StringResources instance, typed as
        /// IStringResources.
        /// </summary>
        IStringResources IVapHost.ResMan
        {
            get { return _resMan; }
        }
        public HostSettings Settings
        {
            get { return _settings; }
        }
        public IAdoNetTransactionScope Transaction
        {
            get { return _transaction; }
        }
        public IVapHttpContext HttpContext
        {
            get { return _httpContext; }
        }
        #endregion

        #region Extended Properties
        /// <summary>
        /// True if an update check is due: with the "OnStart" setting once per day,
        /// otherwise when the last check plus the configured interval lies before today.
        /// </summary>
        public bool CheckForUpdatesIsDue
        {
            get
            {
                // Only whole dates are compared and equality is not enough. With "OnStart", a last
                // check yesterday makes it due, while a check earlier today falls through to the
                // interval test. In the interval test, a last check on the 1st with an interval of
                // 7 gives the 8th, so the check is due from the 9th onward.
                if (Settings.UserCheckForUpdate == "OnStart" 
                    && Settings.UserLastCheckForUpdate.Date < DateTime.Now.Date)
                { return true; }
                else if (Settings.UserLastCheckForUpdate
                    .AddDays(Settings.UserCheckForUpdateInterval).Date < DateTime.Now.Date)
                { return true; }
                else
                { return false; }
            }
        }
        #endregion

        #region Factories
        protected virtual void initLogging()
        {
        }
        protected virtual void initSettings()
        {
            // Null is passed both to the constructor and to InitializeVersion; a derived host
            // overrides this method to supply its own values.
            _settings = new HostSettings(this, null);
            _settings.InitializeVersion(null);
        }
        protected virtual void initDatabase()
        {
            //setup StringresourcManager
            _resMan = new StringResources(this);
            //setup DBOManager
            _dboManager = new DboManager(this);
            //setup Mutatble Updater
            _dataUpdaterInfo = new AdoNetUpdaterInformation(false);
        }
        protected virtual void initDatabaseCache()
        {
        }
       
        #endregion Factories
    }
}
