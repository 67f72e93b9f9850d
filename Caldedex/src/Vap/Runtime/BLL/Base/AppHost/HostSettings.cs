/*
 * Holds application settings and per-user preferences for the host. Application settings come from
 * the database (only when asked), then the injected Configuration, then
 * ConfigurationManager.AppSettings. User preferences are read from the session, then from one
 * shared cookie, then from a configured default. Writes go to both session and cookie. Several
 * values are cached in fields, and the cached menu is cleared whenever the version or the language
 * changes. The user's language is mapped to a LanguageTypeEnum and a CultureInfo, falling back to
 * DefaultLanguage.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.MenuStructure;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Common.IO;
using Zeta.EnterpriseLibrary.Web.Base;

namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
	public class HostSettings : IVapSettings
	{
		#region ================== Variables
	    /// <summary>
	    /// Source of HttpContext, DboManager and Settings; HttpContext is null outside a web
	    /// request, and every session, cookie and path helper below checks for that.
	    /// </summary>
	    private readonly IVapHost _appHost;
        /// <summary>
        /// May be null, in which case getAppSetting falls through to
        /// ConfigurationManager.AppSettings.
        /// </summary>
        private readonly Configuration _config;

		/// <summary>
		/// These fields are filled on first read; a null or empty value counts as unset and is read
		/// again next time.
		/// </summary>
		private string _applicationTitle;
		private string _webArticleImagesPathVirtual;
		private string _webArticleConstructionImagesPathVirtual;
	    /// <summary>
	    /// Built lazily by Menu and set back to null by the UserLanguage setter and by
	    /// InitializeVersion, so the next read rebuilds it.
	    /// </summary>
	    private Caldedex.Vap.Runtime.BLL.MenuStructure.StructureMap _menu;
		private string _webCertificationImagesPathVirtual;
	    private string _applicationVersion;
		private string _userLanguage;
		private string _userDrivePowerUnit;
        private string _userTemperatureUnit;
        private string _userRefrigerantCapacityUnit;
        private string _userPressureUnit;
		/// <summary>
		/// Overwritten on every read of Version, so it holds the last value returned rather than
		/// acting as a cache.
		/// </summary>
		private string _version;
        private string _userCheckForUpdate;

		#endregion
		#region ================== Events
		/// <summary>
		/// Raised only by the UserLanguage setter.
		/// </summary>
		public event EventHandler CultureChanged;
		#endregion
		#region ================== Constructors
	    public HostSettings(IVapHost appHost, Configuration config)
	    {
	        _appHost = appHost;
            _config = config;
        }
		#endregion
		#region ================== Public Properties
	    public string ApplicationTitle
	    {
	        get
	        {
	            // A value set through the setter, as InitializeVersion does, wins over the app
	            // setting until it is set to empty.
	            if (string.IsNullOrEmpty(_applicationTitle))
	            {
	                _applicationTitle = getAppSetting("ApplicationTitle");
	            }
	            return _applicationTitle;
	        }
	        set { _applicationTitle = value; }
	    }

		public string ApplicationVersion
        {
            get
            {
				if (string.IsNullOrEmpty(_applicationVersion))
				{
					// On the web the version comes from configuration; elsewhere it comes from the
					// entry assembly.
					if (ApplicationHelper.IsWebEnvironment)
					{
						//Populate Version from config
						_applicationVersion = getAppSetting("ApplicationVersion");

						if (string.IsNullOrEmpty(_applicationVersion))
						{
							// An empty result is not cached, because IsNullOrEmpty stays true and
							// the setting is looked up again on the next read.
							_applicationVersion = string.Empty;
						}
					}
					else
					{
						// ToString(3) keeps major, minor and build, for example 2.5.1 for assembly
						// version 2.5.1.7.
						_applicationVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);
					}
				}

	            return _applicationVersion;
            }
        }

		/// <summary>
		/// The Data Version == the Database Version
		/// </summary>
		public string DataVersion
		{
			// Passes true so that a database setting of the same name wins over the config files.
			get { return getAppSetting("Database.Version", true); }
		}

        public string ApplicationVersionFull
		{
            // All four version parts, for example 2.5.1.7.
            get { return Assembly.GetEntryAssembly()?.GetName().Version.ToString(); }
        }

        public string ApplicationBasePath
        {
            get
            {
                // Without a request context this is the folder of the executing assembly;
                // otherwise it is the site root mapped to disk.
                if (_appHost.HttpContext == null)
                    return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return _appHost.HttpContext.ServerMapPath("~/");
            }
        }

		public string Version
		{
			get
			{
				// The session value wins, then the app setting, then "standard"; nothing is
				// cached, so every read goes through this chain again.
				_version = getSessionValue("Version");
				if (String.IsNullOrWhiteSpace(_version))
				{
					_version = getAppSetting("Version");
					if (string.IsNullOrEmpty(_version))
					{
						_version = "standard";
					}
				}
				return _version;
			}
			private set
			{
				_version = value;
				// Stored in the session so that later reads in the same session see it before the
				// app setting.
				setSessionValue("Version", _version);
			}
		}

		public bool IsStationaryVersion
		{
			// Any value other than the two constants makes both IsStationaryVersion and
			// IsMobileVersion false.
			get { return Version == Caldedex.Vap.Runtime.BLL.Base.AppHost.AppVersion.Stationary; }
		}

		public bool IsMobileVersion
		{
			get { return Version == Caldedex.Vap.Runtime.BLL.Base.AppHost.AppVersion.Mobile; }
		}

		public bool AllowDeleteImages
		{
			get { return ConvertHelper.ToBoolean(getAppSetting("allowDeleteImages"), true); }
		}

		public string ProductGroupImagesPath
		{
			// The product group, article and construction image properties all resolve to the same
			// physical Images folder, while the web paths use separate folders; DataBasePath is
			// null without a request context.
			get { return PathHelper.Combine(DataBasePath, "Images"); }
		}
		public string WebProductGroupImagesPath
		{
			get { return PathHelper.CombineVirtual(DataBasePathVirtual, "ProductGroupImages"); }
		}
		public string ArticleImagesPath
		{
			get { return PathHelper.Combine(DataBasePath, "Images"); }
		}
		public string ArticleConstructionImagesPath
		{
			get { return PathHelper.Combine(DataBasePath, "Images"); }
		}
		public string ArticleImagePreviewFolderPath
		{
			get { return PathHelper.Combine(DataBasePath, "ImagePreviews"); }
		}
		public string DocumentationFilesPath
		{
			// Callers append the file name directly, so the folder ends with a separator.
			get { return PathHelper.Combine(DataBasePath, "DocumentationFiles") + Path.DirectorySeparatorChar; }
		}
		public string WebArticleConstructionImagesPathVirtual
		{
			get
			{
				// Computed once per instance, so a later change to DataBasePathVirtual is not
				// seen.
				if (string.IsNullOrEmpty(_webArticleConstructionImagesPathVirtual))
				{
					_webArticleConstructionImagesPathVirtual = PathHelper.CombineVirtual(DataBasePathVirtual, "ArticleConstructionImages");
				}
				return _webArticleConstructionImagesPathVirtual;
			}
		}

		public string CertificationImagesPath
		{
			// Lives under the application base path, not under the configured data path.
			get { return PathHelper.Combine(ApplicationBasePath, "Data", "Images" ); }
		}

		public string WebCertificationImagesPathVirtual
		{
			get
			{
				if (string.IsNullOrEmpty(_webCertificationImagesPathVirtual))
				{
					_webCertificationImagesPathVirtual = PathHelper.CombineVirtual(DataBasePathVirtual, "CertificationImages");
				}
				return _webCertificationImagesPathVirtual;
			}
		}

		public string WebArticleImagesPathVirtual
		{
			get
			{
				if (string.IsNullOrEmpty(_webArticleImagesPathVirtual))
				{
					_webArticleImagesPathVirtual = PathHelper.CombineVirtual(DataBasePathVirtual, "ArticleImages");
				}
				return _webArticleImagesPathVirtual;
			}
		}
		/// <summary>
		/// Folder of the program's own images (physical access); empty under the web host.
		/// </summary>
		public string ImagePath
		{
			get { return ApplicationHelper.IsWebEnvironment ? string.Empty : PathHelper.Combine(ApplicationBasePath, "resources", "Images"); }
		}

	    protected string DataBasePath
	    {
	        // Maps the virtual data path to disk, or is null when there is no request context.
	        get { return _appHost.HttpContext?.ServerMapPath(DataBasePathVirtual); }
	    }

	    protected string DataBasePathVirtual
	    {
	        // Only a missing key (null) falls back to ~/Data; an empty configured value is
	        // returned as is.
	        get { return getAppSetting("DataBasePathVirtual") ?? "~/Data"; }
	    }

	    public StructureMap Menu
	    {
	        get
	        {
                // The constructor captures the Version and environment of the moment, which is why
                // version and language changes clear _menu.
                return _menu ?? (_menu = new Caldedex.Vap.Runtime.BLL.MenuStructure.StructureMap(_appHost, Version, ApplicationHelper.Environment));
	        }
	    }

		public string DefaultLanguage
		{
			get
			{
                var defaultLangSetting = getAppSetting("DefaultLanguage");

				// Lowercased so it matches the lowercase codes compared in GetCurrentUserInfos; it
				// defaults to en.
				return !string.IsNullOrEmpty(defaultLangSetting) ? defaultLangSetting.ToLower() : "en";
			}
		}

		/// <summary>
		/// InitializeVersion sets this to null for stationary and to a fixed list for mobile.
		/// </summary>
		public string[] VisibleRefrigerants { get; set; }

		public string DefaultDrivePowerUnit
		{
			// getAppSettingOrDefault treats an empty setting the same as a missing one.
			get { return getAppSettingOrDefault("DefaultDrivePowerUnit", "kWatt"); }
		}
		public string DefaultTemperatureUnit
		{
			get { return getAppSettingOrDefault("DefaultTemperatureUnit", "Celsius"); }
		}
		public string DefaultRefrigerantCapacityUnit
		{
			get { return getAppSettingOrDefault("DefaultRefrigerantCapacityUnit", "kWatt"); }
		}
		protected string DefaultPressureUnit
		{
			get { return getAppSettingOrDefault("DefaultPressureUnit", "bar"); }
		}

		protected string DefaulCheckForUpdate
		{
			get { return getAppSettingOrDefault("DefaulCheckForUpdate", "OnStart"); }
		}

		protected string DefaulCheckForUpdateInterval
		{
			get { return getAppSettingOrDefault("DefaulCheckForUpdateInterval", "10"); }
		}

		public string[] RefrigerantsWithTitleSuffix
		{
			get
			{
                var val = getAppSetting("RefrigerantsWithTitleSuffix");
				if (String.IsNullOrEmpty(val))
					return new string[] { };
				// Pipe-separated, with empty items dropped; for example A||B yields two entries, A
				// and B.
				return val.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		public string TitleSuffix
		{
			// Uppercased, so a configured x becomes X.
			get { return getAppSettingOrDefault("TitleSuffix", "X").ToUpper(); }
		}

		public string UserLanguage
		{
			get { return getCheckUserLanguage(); }
			// Writes both session and cookie, drops the built menu so that it is read again in the
			// new language, then raises CultureChanged so listeners can reload translations.
			set
			{
				_userLanguage = value;

				SetValue("UserLanguage", _userLanguage);
				_menu = null;

				invokeCultureChanged(EventArgs.Empty);
			}
		}

		public string UserDrivePowerUnit
		{
			get
			{
				if (String.IsNullOrWhiteSpace(_userDrivePowerUnit))
				{
					// Each user unit follows the same chain: field cache, then session, then
					// cookie, then the configured default. The default is cached in the field but
					// is not written to the session or cookie.
					_userDrivePowerUnit = GetValueOrDefault("UserDrivePowerUnit", DefaultDrivePowerUnit);
				}
				return _userDrivePowerUnit;
			}
			set
			{
				_userDrivePowerUnit = value;
				SetValue("UserDrivePowerUnit", _userDrivePowerUnit);
			}
		}

		public string UserTemperatureUnit
		{
			get
			{
				if (String.IsNullOrWhiteSpace(_userTemperatureUnit))
				{
					_userTemperatureUnit = GetValueOrDefault("UserTemperatureUnit", DefaultTemperatureUnit);
				}
				return _userTemperatureUnit;
			}
			set
			{
				_userTemperatureUnit = value;
				SetValue("UserTemperatureUnit", _userTemperatureUnit);
			}
		}

		public string UserRefrigerantCapacityUnit
		{
			get
			{
				if (String.IsNullOrWhiteSpace(_userRefrigerantCapacityUnit))
				{
					_userRefrigerantCapacityUnit = GetValueOrDefault("UserRefrigerantCapacityUnit", DefaultRefrigerantCapacityUnit);
				}
				return _userRefrigerantCapacityUnit;
			}
			set
			{
				_userRefrigerantCapacityUnit = value;
				SetValue("UserRefrigerantCapacityUnit", _userRefrigerantCapacityUnit);
			}
		}

		public string UserPressureUnit
		{
			get
			{
				if (String.IsNullOrWhiteSpace(_userPressureUnit))
				{
					_userPressureUnit = GetValueOrDefault("UserPressureUnit", DefaultPressureUnit);
				}
				return _userPressureUnit;
			}
			set
			{
				_userPressureUnit = value;
				SetValue("UserPressureUnit", _userPressureUnit);
			}
		}

		public string UserCheckForUpdate
		{
			get
			{
				if (String.IsNullOrWhiteSpace(_userCheckForUpdate))
				{
					_userCheckForUpdate = GetValueOrDefault("UserCheckForUpdate", DefaulCheckForUpdate);
				}
				return _userCheckForUpdate;
			}
			set
			{
				_userCheckForUpdate = value;
				SetValue("UserCheckForUpdate", _userCheckForUpdate);
			}
		}

		public int UserCheckForUpdateInterval
		{
			// Falls back to the configured interval, which itself defaults to 10, and converts the
			// stored string to an int.
			get { return ConvertHelper.ToInt32(GetValueOrDefault("UserCheckForUpdateInterval", DefaulCheckForUpdateInterval)); }
			set
			{
				// Stored as a string because session and cookie values are strings.
				SetValue("UserCheckForUpdateInterval", value.ToString());
			}
		}

		public DateTime UserLastCheckForUpdate
		{
			// The lookup gives null when neither the session nor the cookie holds a value;
			// DateTime.MinValue is the fallback passed to the conversion.
			get { return ConvertHelper.ToDateTime(GetValueOrDefault("UserLastCheckForUpdate", null), DateTime.MinValue); }
			set
			{
				// Formatted with DateTime.ToString(), which follows the current culture.
				SetValue("UserLastCheckForUpdate", value.ToString());
			}
		}

		public string UserStartDefault
		{
			get { return GetValueOrDefault("UserStartDefault", null); }
			set { SetValue("UserStartDefault", value); }
		}

		public string MobileVersionUrl
		{
			// Used only when the key is missing; an empty setting is returned unchanged.
			get { return getAppSetting("MobileVersionUrl") ?? @"~\Pages\Index.aspx?v=mobile"; }
		}

		public string StandardVersionUrl
		{
			get { return getAppSetting("StandardVersionUrl") ?? @"~\Pages\Index.aspx?v=standard"; }
		}

		public string WebDocumentationFilesPath
		{
			get { return PathHelper.CombineVirtual(DataBasePathVirtual, "DocumentationFiles"); }
		}

		public bool IsBeta
		{
            // The match is case-sensitive, so only the lowercase word beta counts.
            get { return ApplicationVersion.Contains("beta"); }
		}

		public bool ShowQuickSwitch
		{
			get { return ConvertHelper.ToBoolean(getAppSetting("ShowQuickSwitch"), true); }
		}

		public bool IsOfflineVersion
		{
			get { return ConvertHelper.ToBoolean(getAppSetting("IsOfflineVersion"), false); }
		}

        public bool HasDefaultVersion
        {
            // True as soon as the session or the cookie holds any non-empty start default.
            get { return !string.IsNullOrEmpty(UserStartDefault); }
        }

		/// <summary>
		/// browser cache will be disabled for 7 days after the last update
		/// </summary>
		public static bool DisableBrowserCache
		{
			// Static, so it reads ConfigurationManager directly and ignores the injected
			// Configuration; a LastUpdate of day D gives true until D plus seven days.
			get { return ConvertHelper.ToDateTime(ConfigurationManager.AppSettings["LastUpdate"]).AddDays(7) > DateTime.Now; }
		}

		public bool ShowNewBanner
		{
			// The key includes the version, for example ShowNewBanner.mobile, and the database is
			// checked first.
			get { return ConvertHelper.ToBoolean(getAppSetting("ShowNewBanner." + this.Version, true), false); }
		}

		private string getAppSettingOrDefault(string key, string defaultValue)
		{
		    var val = getAppSetting(key);
		    if (!String.IsNullOrEmpty(val))
		        return val;
		    return defaultValue;
		}

		private string getAppSetting(string key, bool tryGetFromDatabase = false)
		{
            // The database is asked only when the caller requests it and DboManager is not null.
            var val = tryGetFromDatabase ? _appHost.DboManager?.GetSettingByName(key) : null;
		    // Each source is tried in turn only while the previous one gives null; an empty string
		    // stops the chain and is returned.
		    return val?.Value ?? _config?.AppSettings?.Settings[key]?.Value ?? ConfigurationManager.AppSettings[key];
		}

		public string GetValueOrDefault(string key, string defaultValue)
		{
			// The session is checked first, because it is filled from the cookie on the first hit.
			var val = getSessionValue(key);
			if(!String.IsNullOrEmpty(val))
				return val;
			val = getCookieValue(key);
			if (!String.IsNullOrEmpty(val))
			{
			    // Copies the cookie value into the session so later reads skip the cookie; the
			    // default value is never stored.
			    setSessionValue(key, val);
				return val;
			}
			return defaultValue;
		}

		public void SetValue(string key, string value)
		{
			// Writes both stores, so the value survives the end of the session through the cookie.
			setSessionValue(key, value);
			setCookieValue(key, value);
		}

	    private void setSessionValue(string key, string value)
	    {
	        _appHost.HttpContext?.SetSessionValue(key, value);
	    }

	    private string getSessionValue(string key)
	    {
	        // Without a request context this converts null, so callers treat the result as empty.
	        return ConvertHelper.ToString(_appHost.HttpContext?.GetSessionValue(key));
	    }

	    private string getCookieValue(string key)
	    {
	        // Every preference is stored as a key inside one named cookie, not as a cookie of its
	        // own.
	        return _appHost.HttpContext?.GetCookieValue("BRINEBEX-Software-VAP", key);
	    }

	    private void setCookieValue(string key, string value)
	    {
	        _appHost.HttpContext?.SetCookieValue(@"BRINEBEX-Software-VAP", key, value);
	    }

	    /// <summary>
	    /// A null argument keeps the current Version but still writes it to the session. The value
	    /// is stored before the switch checks it, and a value that matches neither constant throws
	    /// ArgumentException.
	    /// </summary>
	    public void InitializeVersion(string version = null)
	    {        
	        Version = version ?? Version;

	        switch (Version)
			{
                case AppVersion.Stationary:
					ApplicationTitle = "VAP for Stationary Applications";
					VisibleRefrigerants = null;
					break;
				case AppVersion.Mobile:
					ApplicationTitle = "VAP for Mobile Applications";
					// Only the mobile version limits the refrigerant list; the stationary version
					// leaves it null.
					VisibleRefrigerants = new[]{
						"R134a", "R407C", "R513A"
					};
					break;
				default:
					throw new ArgumentException("Unknown application version: " + version);
			}

			// Cleared so that the next Menu read builds the structure for the new version.
			_menu = null;
		}

        #endregion
		#region ================== Public Methods
		private void invokeCultureChanged(EventArgs e)
		{
			// Raises the event only when there are subscribers.
			if (CultureChanged != null)
			{
				CultureChanged(this, e);
			}
		}

		private string getCheckUserLanguage()
		{
            // A lang query parameter wins on every read and is not cached or stored.
            string tmpQueryLanguage = _appHost.HttpContext?.GetQueryStringValue("lang");

			// Only null is checked, so an empty lang parameter is returned as an empty language.
			if (tmpQueryLanguage != null)
			{
				return tmpQueryLanguage;
			}
			else
			{
				if (String.IsNullOrWhiteSpace(_userLanguage))
				{
					// Falls back to the browser's first language and caches it in the field,
					// without writing it to the session or the cookie.
					_userLanguage = GetValueOrDefault("UserLanguage", _appHost.HttpContext?.GetFirstUserLanguage());
				}
				return _userLanguage;
			}
		}

		
		/// <summary>
		/// returns the culture information for the user, which will represent the user language
		/// </summary>
		public System.Globalization.CultureInfo CurrentUserCulture
		{
			get
			{
				LanguageTypeEnum lang;
				System.Globalization.CultureInfo culture;
				// Every read of CurrentUserCulture or CurrentUserLanguage runs the full resolution
				// again.
				this.GetCurrentUserInfos(out lang, out culture);

				return culture;
			}
		}

		/// <summary>
		/// returns the language type, which represents the choose user language
		/// </summary>
		public LanguageTypeEnum CurrentUserLanguage
		{
			get
			{
				LanguageTypeEnum lang;
				System.Globalization.CultureInfo culture;
				this.GetCurrentUserInfos(out lang, out culture);

				return lang;
			}
		}

		private void GetCurrentUserInfos(out LanguageTypeEnum lang, out System.Globalization.CultureInfo culture)
		{
			// Reads through _appHost.Settings rather than this instance, so the host's settings
			// object decides the language.
			var tmpToCheckUserLang = _appHost.Settings.UserLanguage;

			if (string.IsNullOrEmpty(tmpToCheckUserLang))
			{
				//may not throw exception -> translations are not correct;
				tmpToCheckUserLang = string.Empty;
			}

			var tmpUiCulture = _appHost.Settings.DefaultLanguage;

			// Normalized before matching; for example " DE " becomes de, which gives German and
			// CreateSpecificCulture("de"), that is de-DE.
			tmpToCheckUserLang = tmpToCheckUserLang.ToLower().Trim();

			#region Set depends on userlanguage
			if (tmpToCheckUserLang == "de")
			{
				lang = LanguageTypeEnum.German;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "en")
			{
				lang = LanguageTypeEnum.English;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "fr")
			{
				lang = LanguageTypeEnum.French;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "it")
			{
				lang = LanguageTypeEnum.Italian;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "es")
			{
				lang = LanguageTypeEnum.Spanish;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "pt")
			{
				lang = LanguageTypeEnum.Portuguese;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "ru")
			{
				lang = LanguageTypeEnum.Russian;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "pl")
			{
				lang = LanguageTypeEnum.Polish;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			// Accepts three spellings for Chinese and always uses the zh-cn culture; regional
			// codes such as de-at match no branch and fall through to the default language.
			if (tmpToCheckUserLang == "zh" || tmpToCheckUserLang == "cn" || tmpToCheckUserLang == "zh-cn")
			{
				lang = LanguageTypeEnum.Chinese;
				culture = new System.Globalization.CultureInfo("zh-cn");
				return;
			}
			if (tmpToCheckUserLang == "ko")
			{
				lang = LanguageTypeEnum.Korean;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "tr")
			{
				lang = LanguageTypeEnum.Turkish;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			if (tmpToCheckUserLang == "fi")
			{
				lang = LanguageTypeEnum.Finnish;
				culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpToCheckUserLang);
				return;
			}
			#endregion

			// The default language is already lowercased, but here only zh-cn, not zh or cn, maps
			// to Chinese; any unlisted value gives Unknown.
			switch (tmpUiCulture)
			{
				case "de":
					lang = LanguageTypeEnum.German;
					break;
				case "en":
					lang = LanguageTypeEnum.English;
					break;
				case "fr":
					lang = LanguageTypeEnum.French;
					break;
				case "it":
					lang = LanguageTypeEnum.Italian;
					break;
				case "es":
					lang = LanguageTypeEnum.Spanish;
					break;
				case "pt":
					lang = LanguageTypeEnum.Portuguese;
					break;
				case "ru":
					lang = LanguageTypeEnum.Russian;
					break;
				case "pl":
					lang = LanguageTypeEnum.Polish;
					break;
				case "zh-cn":
					lang = LanguageTypeEnum.Chinese;
					break;
				case "tr":
					lang = LanguageTypeEnum.Turkish;
					break;
				case "ko":
					lang = LanguageTypeEnum.Korean;
					break;
				case "fi":
					lang = LanguageTypeEnum.Finnish;
					break;
				default:
					lang = LanguageTypeEnum.Unknown;
					break;
			}

			// The culture is built from the default language even when lang ends up as Unknown.
			culture = System.Globalization.CultureInfo.CreateSpecificCulture(tmpUiCulture);
		}

		public string GetDocumentationFileUrl(string filename)
		{
			if (this.IsOfflineVersion)
			{
				// In the offline version this builds an absolute URL on the fixed documentation
				// host: the tilde path goes through PageBase.ReplaceTilde and backslashes become
				// forward slashes.
				return PathHelper.ConvertBackSlashsToForwardSlashs(PathHelper.Combine("https://docs.example/stationaryapplication", PageBase.ReplaceTilde(this.WebDocumentationFilesPath), filename));
			}
			else
			{
				// Online it stays an app-relative virtual path.
				return PathHelper.CombineVirtual(this.WebDocumentationFilesPath, filename);
			}
		}

		public string GetConstructionImageFileUrl(string filename)
		{
			if (this.IsOfflineVersion)
			{
				return PathHelper.ConvertBackSlashsToForwardSlashs(PathHelper.Combine("https://docs.example/stationaryapplication", PageBase.ReplaceTilde(this.WebArticleConstructionImagesPathVirtual), filename));
			}
			else
			{
				return PathHelper.CombineVirtual(this.WebArticleConstructionImagesPathVirtual, filename);
			}
		}

		public string GetTechnicalMaskUrl(Caldedex.Vap.Runtime.DAL.Objects.Article.Article article)
		{
			// Only mobile articles that are not HR compressors use the mobile product page; every
			// other case uses Product.aspx.
			if (this.IsMobileVersion)
			{
				if (!article.IsHrCompressor)
				{
					return @"~/Pages/ProductMobile.aspx";
				}
				return @"~/Pages/Product.aspx";
			}
			else
			{
				return @"~/Pages/Product.aspx";
			}
		}
		#endregion
    }
}
