/*
 * Looks up localized text for a resource ID in the StringResources table, through a query cached
 * under the name "StringResources". The main GetString picks the column for the user's language
 * and falls back to the plain Value column when that column is null. For an unlisted user
 * language, it selects by the application's default language instead. It also reports through
 * toTranslate whether the row was missing. The indexer, HasString and the StringResourceId
 * overload route through it, GetString(name) returns all languages as a collection, and
 * GetConditionalString maps a few fixed keys to resource IDs by ArticleUsage.
 */
using System;
using System.Data;


using Caldedex.Vap.Resources;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Enums;





namespace Caldedex.Vap.Runtime.DAL.Objects.StringResources
{
	public class StringResources : IStringResources
	{
		#region private fields
		private readonly IVapHost _appHost;
		/// <summary>
		/// Filled on first read of DefaultLanguage; once it holds a non-empty value, it is not read
		/// from settings again.
		/// </summary>
		private string _defaultLanguage;
		#endregion


		#region c'tors
		public StringResources(IVapHost appHost)
		{
			_appHost = appHost;
		}
		#endregion


		#region properties
		public string this[string name]
		{
			get
			{
				bool toTranslate;
				// Asks for the error message, so a missing ID yields the not-found text; a null or
				// empty name yields null.
				return GetString(name, true, out toTranslate);
			}
		}
		#endregion


		#region public methods
		#region IsKnownLanguage
		private bool IsKnownLanguage(string lang)
		{
			// Checks whether lang equals the human shortcut of any available language, using the
			// invariant culture and ignoring case.
			foreach (LanguageTypeEnum l in LanguageString.AllAvailableLanguages)
			{
				string human = LanguageString.LanguageTypeEnumToHumanShortcut(l);

				if (human.Equals(lang, StringComparison.InvariantCultureIgnoreCase))
				{

					return true;
				}
			}
			return false;
		}
		#endregion


		#region HasString
		public bool HasString(string name)
		{
			bool b;
			// Passes false, so a missing row gives the null fallback. A stored value that is empty
			// or whitespace also counts as absent.
			return !string.IsNullOrWhiteSpace(GetString(name, false, out b));
		}
		#endregion


		#region GetString(StringResourceId id)
		/// <summary>
		/// gets a string resource
		/// </summary>
		/// <param name="id">the id object, encapsulating the id and the default option</param>
		public string GetString(StringResourceId id, out bool toTranslate)
		{
			// The id's Default becomes the fallback, returned for an empty ID or for a missing row
			// when no error message is requested.
			return GetString(id.Id, id.ReturnErrorMessageIfNotFound, out toTranslate, id.Default);
		}
		#endregion


		#region GetString(string name)
		public LanguageStringCollection GetString(string name)
		{
			// The collection is built for the current user language. If no row is found, its
			// entries are returned as constructed.
			LanguageStringCollection lsc = new LanguageStringCollection(_appHost.Settings.CurrentUserLanguage, true);
			DataRow rd = _appHost.DataQuerier.ExecuteRow("SELECT * FROM [StringResources] WHERE [ID]=@ID", _appHost.DataQuerier.CreateParameterCollection(_appHost.DataQuerier.CreateParameter("@ID", name)), new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation("StringResources"));
			if (rd != null)
			{
				foreach (LanguageString l in lsc)
				{
					string valueString;
					// Each entry reads "Value" plus its DbFieldSuffix.
					Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out valueString, rd["Value" + l.DbFieldSuffix]);
					l.Text = valueString;
				}
			}
			return lsc;
		}
		#endregion


		#region GetString(string name, bool returnErrorMessageIfNotFound)
		/// <summary>
		/// gets a string resource, without telling whether it still needs translation
		/// </summary>
		public string GetString(string name, bool returnErrorMessageIfNotFound)
		{
			bool toTranslate;
			return GetString(name, returnErrorMessageIfNotFound, out toTranslate);
		}
		#endregion


		#region GetString
		/// <summary>
		/// gets a string resource
		/// </summary>
		/// <param name="name">the name of the ressource</param>
		/// <param name="returnErrorMessageIfNotFound">return error message in string, if string was not found</param>
		/// <param name="fallback">in case the resource string was not found, returns this value as a fallback</param>
		public string GetString(string name, bool returnErrorMessageIfNotFound, out bool toTranslate, string fallback = null)
		{
			// Set before the early return, since an out parameter must be assigned on every path.
			toTranslate = false;
			// A null or empty name returns the fallback without a query, and toTranslate stays
			// false.
			if (string.IsNullOrEmpty(name))
			{
				return fallback;
			}

			DataRow rdStringResource = _appHost.DataQuerier.ExecuteRow("SELECT * FROM [StringResources] WHERE [ID]=@ID", _appHost.DataQuerier.CreateParameterCollection(_appHost.DataQuerier.CreateParameter("@ID", name)), new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation("StringResources"));
			// Stays the fallback when the row is missing and no error message is requested.
			string result = fallback;

			if(rdStringResource == null)
			{
				toTranslate = true;
			}

			// Both operands are evaluated here, which gives the same result as && for these bools.
			// For example, a missing "X.Y" with the flag set returns "The resource with the
			// identifier 'X.Y' was not found." and toTranslate is true.
			if (rdStringResource == null & returnErrorMessageIfNotFound)
			{
				return "The resource with the identifier '" + name + "' was not found.";
			}


			if (rdStringResource != null)
			{
				// DBNull becomes null so that the ?? below falls back to Value. An empty string is
				// not null, so a stored empty value is returned as it is.
				string valueDefault = (Convert.IsDBNull(rdStringResource["Value"]) ? null : rdStringResource["Value"].ToString());
				string valueDe = (Convert.IsDBNull(rdStringResource["Value_de"]) ? null : rdStringResource["Value_De"].ToString());
				string valueFr = (Convert.IsDBNull(rdStringResource["Value_fr"]) ? null : rdStringResource["Value_Fr"].ToString());
				string valueIt = (Convert.IsDBNull(rdStringResource["Value_it"]) ? null : rdStringResource["Value_it"].ToString());
				string valueEs = (Convert.IsDBNull(rdStringResource["Value_es"]) ? null : rdStringResource["Value_es"].ToString());
				string valuePt = (Convert.IsDBNull(rdStringResource["Value_pt"]) ? null : rdStringResource["Value_pt"].ToString());
				string valueRu = (Convert.IsDBNull(rdStringResource["Value_ru"]) ? null : rdStringResource["Value_ru"].ToString());
				string valuePl = (Convert.IsDBNull(rdStringResource["Value_pl"]) ? null : rdStringResource["Value_pl"].ToString());
				string valueCn = (Convert.IsDBNull(rdStringResource["Value_cn"]) ? null : rdStringResource["Value_cn"].ToString());
				string valueKo = (Convert.IsDBNull(rdStringResource["Value_ko"]) ? null : rdStringResource["Value_ko"].ToString());
				string valueTr = (Convert.IsDBNull(rdStringResource["Value_tr"]) ? null : rdStringResource["Value_tr"].ToString());
				string valueFi = (Convert.IsDBNull(rdStringResource["Value_fi"]) ? null : rdStringResource["Value_fi"].ToString());
				string userLanguage = _appHost.Settings.UserLanguage;
				// The string switch matches exactly and is case-sensitive; a null or unlisted
				// language goes to the default branch.
				switch (userLanguage)
				{
					case "de":
						result = valueDe ?? valueDefault;
						break;
					case "fr":
						result = valueFr ?? valueDefault;
						break;
					case "it":
						result = valueIt ?? valueDefault;
						break;
					case "es":
						result = valueEs ?? valueDefault;
						break;
					case "pt":
						result = valuePt ?? valueDefault;
						break;
					case "ru":
						result = valueRu ?? valueDefault;
						break;
					case "pl":
						result = valuePl ?? valueDefault;
						break;
					case "ko":
						result = valueKo ?? valueDefault;
						break;
					// Three spellings all select the Cn column.
					case "cn":
					case "zh":
					case "zh-cn":
						result = valueCn ?? valueDefault;
						break;
					case "tr":
						result = valueTr ?? valueDefault;
						break;
					case "fi":
						result = valueFi ?? valueDefault;
						break;
					// English reads the Value column directly, even when it is null.
					case "en":
						result = valueDefault;
						break;
					default:
						// Example: for user language "xx" and default "fr", Value_fr is used, or
						// Value if that column is null.
						switch (this.DefaultLanguage)
						{
							case "de":
								result = valueDe ?? valueDefault;
								break;
							case "fr":
								result = valueFr ?? valueDefault;
								break;
							case "it":
								result = valueIt ?? valueDefault;
								break;
							case "es":
								result = valueEs ?? valueDefault;
								break;
							case "pt":
								result = valuePt ?? valueDefault;
								break;
							case "ru":
								result = valueRu ?? valueDefault;
								break;
							case "pl":
								result = valuePl ?? valueDefault;
								break;
							case "zh":
							case "zh-cn":
								result = valueCn ?? valueDefault;
								break;
							case "ko":
								result = valueKo ?? valueDefault;
								break;
							case "tr":
								result = valueTr ?? valueDefault;
								break;
							case "fi":
								result = valueFi ?? valueDefault;
								break;
							default:
								// An unlisted default language also ends at the Value column.
								result = valueDefault;
								break;
						}
						break;
				}
			}

			return result;
		}
		#endregion


		#region DefaultLanguage
		public string DefaultLanguage
		{
			get
			{
				// Reread only while the cached value is null or empty.
				if (string.IsNullOrEmpty(_defaultLanguage))
				{
					_defaultLanguage = _appHost.Settings.DefaultLanguage;
				}
				return _defaultLanguage;
			}
		}
		#endregion

		/// <summary>
		/// Each listed key maps the usage to one resource ID that is read through the indexer, so a
		/// missing resource yields the not-found text. Usages other than AirConditioning and
		/// HeatPump throw ArgumentOutOfRangeException. For example, "Leistung" with HeatPump
		/// returns this["Vap.General.Heizleistung"].
		/// </summary>
		public string GetConditionalString(ArticleUsage selectedUsage, string key)
		{
			
			switch (key)
			{
				case  "Vap.Search.ResultPerformanceHeader":
					switch (selectedUsage)
					{
						case ArticleUsage.AirConditioning:
							return this["Vap.Search.ResultPerformanceHeader"];
						case ArticleUsage.HeatPump:
							return this["Vap.Search.ResultHeatPerformanceHeader"];
						default:
							throw new ArgumentOutOfRangeException("selectedUsage");
					}
				case "Vap.Search.Performance":
					switch (selectedUsage)
					{
						case ArticleUsage.AirConditioning:
							return this["Vap.Search.Performance"];
						case ArticleUsage.HeatPump:
							return this["Vap.General.Heizleistung"];
						default:
							throw new ArgumentOutOfRangeException("selectedUsage");
					}
				case "ArticleUsage":												
						switch (selectedUsage)
						{
							case ArticleUsage.AirConditioning:
								return this["Vap.General.UsageAirCondition"];
							case ArticleUsage.HeatPump:							
								return this["Vap.General.UsageheatPump"];
							default:								
								throw new ArgumentOutOfRangeException("selectedUsage");
						}										
				case "Leistung":
						switch (selectedUsage)
						{
							case ArticleUsage.AirConditioning:
								return this["Vap.General.Verdichterkälteleistung"];
							case ArticleUsage.HeatPump:
								return this["Vap.General.Heizleistung"];
							default:
								throw new ArgumentOutOfRangeException("selectedUsage");
						}					
				case "Leistungszahl":
						switch (selectedUsage)
						{
							case ArticleUsage.AirConditioning:
								return this["Vap.General.Kälteleistungszahl"];
							case ArticleUsage.HeatPump:
								return this["Vap.General.Heizleistungszahl"];
							default:
								throw new ArgumentOutOfRangeException("selectedUsage");
						}



			}
			// Reached only for keys outside the switch, because every inner case returns or
			// throws.
			throw new ArgumentException("GetConditionalString: Key or condition not implemented");
		}

		#endregion
	}
}
