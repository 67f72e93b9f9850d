#region using

using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.IO;
using Caldedex.Vap.Runtime.Data;
using Caldedex.Vap.Runtime.Helper;
using Caldedex.Runtime.Data;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Common.IO;
using Zeta.EnterpriseLibrary.Windows;
using Zeta.EnterpriseLibrary.Windows.Persistance;

#endregion

namespace Caldedex.Vap.Runtime.Base.AppHost
{
	/// <summary>
	/// Information about the host system.
	/// </summary>
	public class HostSettings
	{
		#region Init

		/// <summary>
		/// Outside a web request there is no session or cookie, so GetValue and SetValue fall back
		/// to the Windows user settings storage that is set up here.
		/// </summary>
		public HostSettings()
		{
			// initialize persistance in not web context
			if (HttpContext.Current == null)
			{
				PersistanceHelper.Storage = new WindowsUserSettingsStorage();
			}
		}

		#endregion Init

		#region Fields
		private string _applicationTitle = null;
		private string _webArticleImagesPathVirtual = null;
		private string _webArticleConstructionImagesPathVirtual = null;
		private StructureMap _menu = null;
		private string _webCertificationImagesPathVirtual = null;
		private string _applicationVersion = null;
		private string _userLanguage = null;
		private string _userDrivePowerUnit = null;
		private string _userTemperatureUnit = null;
		private string _userRefrigerantCapacityUnit = null;
		private string _userPressureUnit = null;
		private string[] _visibleLanguages = null;
		private string _version = null;
		private string _userCheckForUpdate = null;
		private string[] _visibleRefrigerants = null;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised, when the culture has been changed.
		/// </summary>
		public event EventHandler CultureChanged;

		#endregion Events

		#region Properties
		#region Culture

		/// <summary>
		/// Environment language code.
		/// </summary>
		public string EnvironmentLanguage
		{
			get
			{
				// The web host reads the browser's preferred language; the desktop host reads the
				// current Windows culture.
				if (ApplicationHelper.IsWebEnvironment)
					return BrowserLanguage;
				else
					return WindowsLanguage;
			}
		}

		/// <summary>
		/// Browser language code.
		/// </summary>
		public string BrowserLanguage
		{
			get
			{
				// Only the first entry of Accept-Language is used, and it must have at least two
				// characters so that Substring(0, 2) cannot throw; "de-DE" gives "de".
				if (HttpContext.Current != null &&
					 HttpContext.Current.Request.UserLanguages != null &&
					  HttpContext.Current.Request.UserLanguages.Length > 0 &&
					   HttpContext.Current.Request.UserLanguages[0].Length >= 2)
				{
					// The browser language is not checked against the visible languages here;
					// getCheckUserLanguage does that check afterwards.
					string result = HttpContext.Current.Request.UserLanguages[0].Substring(0, 2).ToLower();

					if (String.IsNullOrEmpty(result) == true)
						return DefaultLanguage;

					return result.ToLower();
				}
				else
					return DefaultLanguage;
			}
		}

		/// <summary>
		/// Windows language code.
		/// </summary>
		public string WindowsLanguage
		{
			get
			{
				string result = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

				// A Windows language that is not a visible known language is replaced by the
				// configured default, so the desktop host never gets a language it cannot show.
				if (LanguageStringCollection.IsVisibleKnownLanguage(result) == false)
					return DefaultLanguage;

				return result;
			}
		}
		#endregion Culture
		#region ApplicationTitle

		/// <summary>
		/// Title of application.
		/// </summary>
		public string ApplicationTitle
		{
			get
			{
				// Reads the configured title lazily; a title set through the setter, such as by
				// InitializeVersion, is kept unless it is empty.
				if (String.IsNullOrEmpty(_applicationTitle) == true)
					_applicationTitle = ConfigurationManager.AppSettings["ApplicationTitle"];

				return _applicationTitle;
			}
			set
			{
				_applicationTitle = value;
			}
		}

		#endregion ApplicationTitle
		#region ApplicationVersion

		/// <summary>
		/// Display version.
		/// </summary>
		public string ApplicationVersion
		{
			get
			{
				if (String.IsNullOrEmpty(_applicationVersion) == true)
				{
					if (ApplicationHelper.IsWebEnvironment == true)
						_applicationVersion = ConfigurationManager.AppSettings["ApplicationVersion"];
					else
						_applicationVersion = String.Format("{0}.{1}.{2}", 
							Assembly.GetEntryAssembly().GetName().Version.Major,
							Assembly.GetEntryAssembly().GetName().Version.Minor,
							Assembly.GetEntryAssembly().GetName().Version.Build);
				}

				return _applicationVersion;
			}
		}

		/// <summary>
		/// Display version.
		/// </summary>
		public string ApplicationVersionFull
		{
			get
			{
				return Assembly.GetEntryAssembly().GetName().Version.ToString();
			}
		}

		#endregion ApplicationVersion
		#region CurrentPath

		/// <summary>
		/// Base path of vap application where the resources sub folder is located.
		/// </summary>
		public string ApplicationBasePath
		{
			get
			{
				// The desktop host resolves paths next to the executing assembly, and the web host
				// resolves them from the application root.
				if (HttpContext.Current == null)
					return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				else
					return HttpContext.Current.Server.MapPath("~/");
			}
		}

		#endregion CurrentPath
		#region Version

		/// <summary>
		/// Version identifier for feature switch. (standard/co2)
		/// </summary>
		public string Version
		{
			get
			{
				// The configured version is read only while no value is cached; InitializeVersion
				// overwrites it.
				if (String.IsNullOrWhiteSpace(_version))
				{
					_version = ConfigurationManager.AppSettings["Version"];
				}

				return _version;
			}

			set
			{
				_version = value;
			}
		}

		#endregion Version
		#region IsStandardVersion

		/// <summary>
		/// True if this is the standard version.
		/// </summary>
		public bool IsStandardVersion
		{
			get
			{
				// All three version checks compare case-insensitively through ToLower and throw if
				// Version is null, that is, when neither the config nor InitializeVersion supplied
				// one.
				return Version.ToLower().Equals("standard");
			}
		}

		#endregion IsStandardVersion
		#region IsCO2Version

		/// <summary>
		/// True if this is the co2 version.
		/// </summary>
		public bool IsCo2Version
		{
			get
			{
				return Version.ToLower().Equals("co2");
			}
		}

		#endregion IsCO2Version
		#region IsRailwayVersion
		
		/// <summary>
		/// True if this is the railway version.
		/// </summary>
		public bool IsRailwayVersion
		{
			get
			{
				return Version.ToLower().Equals("railway");
			}
		}
		#endregion IsRailwayVersion
		#region AccessCodes

		public AccessCodeCollection AccessCodes
		{
			get
			{
				// The value is split on ';' and empty entries are dropped, so "a;;b;" gives two
				// codes. A missing AccessCodes setting makes Split throw.
				return new AccessCodeCollection(ConfigurationManager.AppSettings["AccessCodes"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}

		#endregion AccessCodes
		#region AllowDeleteImages

		public bool AllowDeleteImages
		{
			get
			{
				// Defaults to true when the setting is missing or cannot be converted.
				return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["allowDeleteImages"], true);
			}
		}

		#endregion AllowDeleteImages
		#region ArticleImagesPath
		#region ProductGroupImagesPath

		/// <summary>
		/// Path where the product group images are located.
		/// </summary>
		public string ProductGroupImagesPath
		{
			get
			{
				return PathHelper.Combine(ApplicationBasePath, "resources", "Images");
			}
		}
		/// <summary>
		/// Virtual path on web server where images of product group are located.
		/// </summary>
		public string WebProductGroupImagesPath
		{
			get
			{
				return PathHelper.CombineVirtual(WebBasePathVirtual, "ProductGroupImages");
			}
		}
		#endregion ProductGroupImagesPath

		/// <summary>
		/// Path where the article images are located.
		/// </summary>
		public string ArticleImagesPath
		{
			get
			{
				return PathHelper.Combine(ApplicationBasePath, "resources", "Images");
			}
		}

		#endregion ArticleImagesPath
		#region ArticleConstructionImagesPath

		/// <summary>
		/// Path where the article construction images are located.
		/// </summary>
		public string ArticleConstructionImagesPath
		{
			get
			{
				return PathHelper.Combine(ApplicationBasePath, "resources", "Images");
			}
		}
		public string WebArticleConstructionImagesPathVirtual
		{
			get
			{
				// The virtual path is cached after the first non-empty result; a later change to
				// WebBasePathVirtual is not picked up.
				if (String.IsNullOrEmpty(_webArticleConstructionImagesPathVirtual) == true)
					_webArticleConstructionImagesPathVirtual = PathHelper.CombineVirtual(WebBasePathVirtual, "ArticleConstructionImages");

				return _webArticleConstructionImagesPathVirtual;
			}
		}
		#endregion ArticleConstructionImagesPath
		#region CertificationImagesPath

		/// <summary>
		/// Path where the certification images are located.
		/// </summary>
		public string CertificationImagesPath
		{
			get
			{
				return PathHelper.Combine(ApplicationBasePath, "resources", "Images");
			}
		}
		public string WebCertificationImagesPathVirtual
		{
			get
			{
				if (String.IsNullOrEmpty(_webCertificationImagesPathVirtual) == true)
					_webCertificationImagesPathVirtual = PathHelper.CombineVirtual(WebBasePathVirtual, "CertificationImages");

				return _webCertificationImagesPathVirtual;
			}
		}
		#endregion CertificationImagesPath
		#region WebArticleImagesPathVirtual

		public string WebArticleImagesPathVirtual
		{
			get
			{
				if (String.IsNullOrEmpty(_webArticleImagesPathVirtual) == true)
					_webArticleImagesPathVirtual = PathHelper.CombineVirtual(WebBasePathVirtual, "ArticleImages");

				return _webArticleImagesPathVirtual;
			}
		}
		#endregion WebArticleImagesPathVirtual
		#region WebBasePathVirtual
		protected string WebBasePathVirtual
		{
			get
			{
				return ConfigurationManager.AppSettings["WebBasePathVirtual"];
			}
		}

		#endregion WebBasePathVirtual
		#region TemplatePath

		/// <summary>
		/// Relative path to the storage of templates (physical access).
		/// </summary>
		public string TemplatePath
		{
			get
			{
				if (HttpContext.Current == null)
					return PathHelper.Combine(ApplicationBasePath, "resources", "Templates");
				else
					return HttpContext.Current.Server.MapPath(WebTemplatePath);
			}
		}
		#endregion TemplatePath
		#region ImagePath

		/// <summary>
		/// Relative path to the storage of images (physical access).
		/// </summary>
		public string ImagePath
		{
			get
			{
				// Under the web host this returns an empty string, not a mapped path.
				if (HttpContext.Current == null)
					return PathHelper.Combine(ApplicationBasePath, "resources", "Images");
				else
					return String.Empty;
			}
		}
		#endregion ImagePath
		#region Path of structure map
		#region WebTemplatePath

		/// <summary>
		/// Relative path to the storage of templates (web access).
		/// </summary>
		public string WebTemplatePath
		{
			get
			{
				return "~/App_Data/Templates";
			}
		}
		#endregion WebTempaltePath
		#region WebStructureMapPath

		/// <summary>
		/// Relative path to the storage of the structure map (web access).
		/// </summary>
		public string WebStructureMapPath
		{
			get
			{
				return "~/App_Data/";
			}
		}
		#endregion WebStructureMapPath
		#region StructureMapPath

		/// <summary>
		/// Relative path to the storage of the structure map (physical access).
		/// </summary>
		public string StructureMapPath
		{
			get
			{
				if (HttpContext.Current == null)
					return PathHelper.Combine(ApplicationBasePath, "resources");
				else
					return HttpContext.Current.Server.MapPath(WebStructureMapPath);
			}
		}
		#endregion StructureMapPath
		#endregion Path of structure map
		#region StructureMap

		/// <summary>
		/// The structure map of the host.
		/// </summary>
		public StructureMap Menu
		{
			get
			{
				// The menu is built from the Version at the time of first access;
				// InitializeVersion clears it so it is rebuilt for the new version.
				if (_menu == null)
					_menu = new StructureMap(Version);

				return _menu;
			}
		}

		#endregion StructureMap
		#region Default languages

		/// <summary>
		/// Default language like defined in the configuration file.
		/// </summary>
		public string DefaultLanguage
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaultLanguage"];

				// Falls back to "de" when the setting is missing; configured values are
				// lower-cased.
				if (String.IsNullOrEmpty(result))
					return "de";

				return result.ToLower();
			}
		}

		/// <summary>
		/// Visible user languages.
		/// Only languages to list here are selectabel in the web gui.
		/// </summary>
		public string[] VisibleLanguages
		{
			get
			{
				return _visibleLanguages;
			}
			set
			{
				_visibleLanguages = value;
			}
		}

		/// <summary>
		/// Visible refrigerants.
		/// Only this refrigerants are listed and visible in the whole application.
		/// </summary>
		public string[] VisibleRefrigerants
		{
			get
			{
				return _visibleRefrigerants;
			}
			set
			{
				_visibleRefrigerants = value;
			}
		}
		#endregion Default languages
		#region Default Units

		/// <summary>
		/// Default power units like defined in the configuration file.
		/// </summary>
		public string DefaultDrivePowerUnit
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaultDrivePowerUnit"];

				// The built-in fallback "kWatt" is returned as is, while a configured value is
				// lower-cased, so the two forms differ in case.
				if (String.IsNullOrEmpty(result))
					return "kWatt";

				return result.ToLower();
			}
		}

		/// <summary>
		/// Default temperatur unit like defined in the configuration file. 
		/// </summary>
		public string DefaultTemperatureUnit
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaultTemperatureUnit"];

				// The built-in fallback "Celsius" keeps its capitals, but a configured value is
				// lower-cased.
				if (String.IsNullOrEmpty(result))
					return "Celsius";

				return result.ToLower();
			}
		}

		/// <summary>
		/// Default refrigerant capcity unit as defined in the configuration file.
		/// </summary>
		public string DefaultRefrigerantCapacityUnit
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaultRefrigerantCapacityUnit"];

				if (String.IsNullOrEmpty(result))
					return "kWatt";

				return result.ToLower();
			}
		}

		/// <summary>
		/// Default pressure unit as defined in the configuration file.
		/// </summary>
		protected string DefaultPressureUnit
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaultPressureUnit"];

				if (String.IsNullOrEmpty(result))
					return "bar";

				return result.ToLower();
			}
		}

		#endregion Default Units
		#region DefaultCheckForUpdate

		/// <summary>
		/// Default DefaultCheckForUpdate like defined in the configuration file.
		/// </summary>
		protected string DefaulCheckForUpdate
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaulCheckForUpdate"];

				// Configured values are returned without changing case, unlike the unit defaults.
				if (String.IsNullOrEmpty(result))
					return "OnStart";
				else
					return result;
			}
		}

		protected string DefaulCheckForUpdateInterval
		{
			get
			{
				string result = ConfigurationManager.AppSettings["DefaulCheckForUpdateInterval"];

				// Kept as a string so that it can be the default for GetValue;
				// UserCheckForUpdateInterval converts it to an int.
				if (String.IsNullOrEmpty(result))
					return "10";
				else
					return result;
			}
		}

		#endregion DefaultCheckForUpdate
		#region Refrigerants with title suffix

		/// <summary>
		/// Refrigerants with title suffix defined by the configuration file.
		/// </summary>
		public string[] RefrigerantsWithTitleSuffix
		{
			get
			{
				string result = ConfigurationManager.AppSettings["RefrigerantsWithTitleSuffix"];

				if (String.IsNullOrEmpty(result))
					return new string[] { };

				// Entries are separated by '|' and empty entries are dropped; a missing setting
				// gives an empty array, never null.
				return result.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		#endregion Refrigerants with title suffix
		#region Title suffix

		public string TitleSuffix
		{
			get
			{
				string result = ConfigurationManager.AppSettings["TitleSuffix"];

				if (String.IsNullOrEmpty(result))
					return String.Empty;
				else
					return result.ToUpper();
			}
		}

		#endregion Title suffix

		#region RefLib WCF communication

		/// <summary>
		/// True if the REFLIB WCF service should be used
		/// </summary>
		public bool EnableReflibWcfCommunication
		{
			get
			{
				return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["EnableReflibWcfCommunication"], true);
			}
		}

		#endregion RefLib WCF communication

		#region User language

		/// <summary>
		/// User selected language. This is always a visible language.
		/// </summary>
		public string UserLanguage
		{
			get
			{
				// The getter always returns a visible known language and falls back to
				// DefaultLanguage.
				return getCheckUserLanguage();
			}
			set
			{
				// The setter stores the value without checking it; the getter still returns
				// DefaultLanguage if the value is not visible.
				_userLanguage= value;
				SetValue("UserLanguage", _userLanguage);
				// The event is raised on every set, even if the language did not change.
				invokeCultureChanged(EventArgs.Empty);
			}
		}

		#endregion User language
		#region User units

		public string UserDrivePowerUnit
		{
			get
			{
				// A blank cached value makes the getter read storage again, so setting an empty
				// value brings back the stored value or the default on the next read.
				if (String.IsNullOrWhiteSpace(_userDrivePowerUnit))
				{
					_userDrivePowerUnit = GetValue("UserDrivePowerUnit", DefaultDrivePowerUnit);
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
					_userTemperatureUnit = GetValue("UserTemperatureUnit", DefaultTemperatureUnit);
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
					_userRefrigerantCapacityUnit = GetValue("UserRefrigerantCapacityUnit", DefaultRefrigerantCapacityUnit);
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
					_userPressureUnit = GetValue("UserPressureUnit", DefaultPressureUnit);
				}

				return _userPressureUnit;
			}
			set
			{
				_userPressureUnit = value;
				SetValue("UserPressureUnit", _userPressureUnit);
			}
		}

		#endregion User units
		#region UserCheckForUpdate

		public string UserCheckForUpdate
		{
			get
			{
				if (String.IsNullOrWhiteSpace(_userCheckForUpdate))
				{
					_userCheckForUpdate = GetValue("UserCheckForUpdate", DefaulCheckForUpdate);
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
			get
			{
				// Reads storage on every access with no cache; the default interval is "10".
				return ConvertHelper.ToInt32(GetValue("UserCheckForUpdateInterval", DefaulCheckForUpdateInterval));
			}
			set
			{
				SetValue("UserCheckForUpdateInterval", value.ToString());
			}
		}

		public DateTime UserLastCheckForUpdate
		{
			get
			{
				// A missing or unparsable value gives DateTime.MinValue, which the caller sees as
				// never checked.
				return ConvertHelper.ToDateTime(GetValue("UserLastCheckForUpdate", null), DateTime.MinValue);
			}
			set
			{
				// Stored using the current culture's date format and read back by ConvertHelper,
				// so both must use the same culture.
				SetValue("UserLastCheckForUpdate", value.ToString());
			}
		}
		#endregion UserCheckForUpdate
		#region UserStartDefault

		public string UserStartDefault
		{
			get
			{
				return GetValue("UserStartDefault", null);
			}
			set
			{
				SetValue("UserStartDefault", value);
			}
		}

		/// <summary>
		/// Returns the stored value under the specified key.
		/// The user session is used to get the value first. If now value was found here
		/// the cookie is used. If no cookie could be found, the defulat value is returned.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public string GetValue(string key, string defaultValue)
		{
			// Order on the web: session first, then the cookie, then the default. A value found in
			// the cookie is copied into the session so later reads skip the cookie. Empty strings
			// count as not found.
			if (HttpContext.Current == null)
				return (String)PersistanceHelper.RestoreValue(key, defaultValue);

			string result = getSessionValue(key);

			if (String.IsNullOrEmpty(result) == false)
				return result;

			result = getCookieValue(key);

			if (String.IsNullOrEmpty(result) == false)
			{
				setSessionValue(key, result);
				return result;
			}

			return defaultValue;
		}

		/// <summary>
		/// Stores the specified value under the user cookie.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void SetValue(string key, string value)
		{
			if (HttpContext.Current == null)
			{
				PersistanceHelper.SaveValue(key, value);
				return;
			}

			// The session and the cookie are both written, so the value is kept for the rest of
			// the session and in later visits.
			setSessionValue(key, value);
			setCookieValue(key, value);
		}
		private void setSessionValue(string key, string value)
		{
			HttpContext.Current.Session[key] = value;
		}
		private string getSessionValue(string key)
		{
			return ConvertHelper.ToString(HttpContext.Current.Session[key]);
		}

		private void setCookieValue(string key, string value)
		{
			// All keys share one cookie. An entry already in the response is reused so that
			// several SetValue calls in one request add to the same cookie.
			HttpCookie cookie = HttpContext.Current.Response.Cookies.Get("Caldedex-Software-VAP");

			if (cookie == null || cookie.Values.Count <= 0)
			{
				// Falls back to the request cookie so that keys stored earlier are sent back
				// together with the new one.
				cookie = HttpContext.Current.Request.Cookies.Get("Caldedex-Software-VAP");

				if (cookie == null)
				{
					cookie = new HttpCookie("Caldedex-Software-VAP");
					HttpContext.Current.Response.Cookies.Add(cookie);
				}
			}

			cookie[key] = value;
			// DateTime.MaxValue makes the cookie persistent rather than a session cookie.
			cookie.Expires = DateTime.MaxValue;
			HttpContext.Current.Response.Cookies.Set(cookie);
		}

		public void InitializeVersion(string version)
		{
			this.Version = version;

			// to adopt railway title you can preset the desired title to differ 
			// from the default configuration title
			switch (version)
			{
				case "standard":
					this.ApplicationTitle = "VAP for Stationary Applications";
					this.VisibleLanguages = null;
					this.VisibleRefrigerants = null;
					break;

				case "railway":
					this.ApplicationTitle = "VAP for Mobile Applications";
					this.VisibleLanguages = null;
					this.VisibleRefrigerants = new string[] { "R134a", "R407C" };
					break;
			}

			// Clears the cached structure map so that Menu rebuilds it for the new version.
			_menu = null;
		}

		#endregion User start default
		#endregion Properties
		#region Helper Methods

		private string getCookieValue(string key)
		{
			string result = String.Empty;
			HttpCookie cookie = HttpContext.Current.Request.Cookies.Get("Caldedex-Software-VAP");

			if (cookie != null)
				result = cookie[key];

			return result;
		}

		/// <summary>
		/// Raises the CultureChanged event.
		/// </summary>
		/// <param name="e"></param>
		private void invokeCultureChanged(EventArgs e)
		{
			if (CultureChanged != null)
				CultureChanged(this, e);
		}

		/// <summary>
		/// Returns the user language checking visibiltiy.
		/// </summary>
		/// <returns></returns>
		private string getCheckUserLanguage()
		{
			// Loads the user language once; if the stored value is not visible, the default is
			// cached in its place.
			if (String.IsNullOrWhiteSpace(_userLanguage))
			{
				string result = GetValue("UserLanguage", EnvironmentLanguage);

				if (LanguageStringCollection.IsVisibleKnownLanguage(result))
					_userLanguage = result;
				else
					_userLanguage = DefaultLanguage;
			}

			// Checked again because the setter may have put a value here that is not visible.
			if (LanguageStringCollection.IsVisibleKnownLanguage(_userLanguage))
				return _userLanguage;
			else
				return DefaultLanguage;
		}
		#endregion Helper Methods
	}
}
