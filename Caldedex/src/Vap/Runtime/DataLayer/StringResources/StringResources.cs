/*
 * Looks up a named string in the StringResources table and returns its text in the current user
 * language. GetString queries the row by its ID and picks the language column that matches the
 * user language. If the user language is not one of the listed codes, it uses the default language
 * instead, and it falls back to the Value column when the chosen language column is null. The
 * indexer asks for an error text when the name is not found, while HasString asks without one and
 * tests whether the result is blank.
 */
using System;
using System.Web;
using System.Data;
using Zeta.EnterpriseLibrary.Data.Caching;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Runtime.Data;
using Caldedex.Runtime;
using Caldedex.Vap.Runtime.Base;

namespace Caldedex.Vap.Runtime.DataLayer.StringResources
{
	/// <summary>
	/// Zugriff auf (angelegte) Strings (Tabelle 'StringResources') nach Name.
	/// </summary>
	public class StringResources
	{
		public string this[string name]
		{
			get
			{
				return GetString(name, true);
			}
		}

		public bool HasString(string name)
		{
			// False when the row is missing, and also when the chosen text is null, empty or
			// whitespace.
			return !string.IsNullOrWhiteSpace(GetString(name, false));
		}

		public string GetString(string name, bool returnErrorMessageIfNotFound)
		{
            // A null or empty name returns an empty string without querying.
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
			}

			DataRow row = AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM [StringResources] WHERE [ID]=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter("@ID", name)),
				new DataCacheInformation(DataCacheUsage.IfCached));

			string result = string.Empty;

			// With the flag off, a missing row falls through and the method returns the empty
			// initial result.
			if (row == null)
			{
				if (returnErrorMessageIfNotFound)
				{
					return String.Format("The resource with the identifier '{0}' was not found.", name);
				}
			}            

			if (row != null)
			{
				// DBNull becomes null so that ?? can fall back to Value, but an empty string in a
				// language column is returned as is. For example, with Value_fr null and Value
				// "Save", a French user gets "Save".
				string value = row["Value"] == DBNull.Value ? null : row["Value"].ToString();
				string value_de = row["Value_de"] == DBNull.Value ? null : row["Value_De"].ToString();
				string value_fr = row["Value_fr"] == DBNull.Value ? null : row["Value_Fr"].ToString();
				string value_it = row["Value_it"] == DBNull.Value ? null : row["Value_it"].ToString();
				string value_es = row["Value_es"] == DBNull.Value ? null : row["Value_es"].ToString();
				string value_pt = row["Value_pt"] == DBNull.Value ? null : row["Value_pt"].ToString();
				string value_ru = row["Value_ru"] == DBNull.Value ? null : row["Value_ru"].ToString();
				string value_pl = row["Value_pl"] == DBNull.Value ? null : row["Value_pl"].ToString();
				string value_cn = row["Value_cn"] == DBNull.Value ? null : row["Value_cn"].ToString();
				string value_ko = row["Value_ko"] == DBNull.Value ? null : row["Value_ko"].ToString();
				string value_tr = row["Value_tr"] == DBNull.Value ? null : row["Value_tr"].ToString();
				string value_fi = row["Value_fi"] == DBNull.Value ? null : row["Value_fi"].ToString();

				// The user language is checked first, and "en" goes straight to the Value column.
				string userLanguage = AppHost.Host.Current.Settings.UserLanguage;
				string defaultLanguage = AppHost.Host.Current.Settings.DefaultLanguage;

				if (userLanguage == "de")
				{
					result = value_de ?? value;
				}
				else if (userLanguage == "fr")
				{
					result = value_fr ?? value;
				}
				else if (userLanguage == "it")
				{
					result = value_it ?? value;
				}
				else if (userLanguage == "es")
				{
					result = value_es ?? value;
				}
				else if (userLanguage == "pt")
				{
					result = value_pt ?? value;
				}
				else if (userLanguage == "ru")
				{
					result = value_ru ?? value;
				}
				else if (userLanguage == "pl")
				{
					result = value_pl ?? value;
				}
				else if (userLanguage == "ko")
				{
					result = value_ko ?? value;
				}
				else if (userLanguage == "cn" || userLanguage == "zh" || userLanguage == "zh-cn")
				{
					// The Chinese column serves "cn", "zh" and "zh-cn" here; in the
					// default-language switch below, only "zh" and "zh-cn" reach it.
					result = value_cn ?? value;
				}
                else if (userLanguage == "tr")
                {
                    result = value_tr ?? value;
                }
                else if (userLanguage == "fi")
                {
                    result = value_fi ?? value;
				}
				else if (userLanguage == "en")
				{
					result = value;
				}
				else
				{
					// This branch is reached only when the user language matches none of the codes
					// above; for example, a user language "nl" with default "de" yields Value_de,
					// or Value when that column is null.
					switch (defaultLanguage)
					{
						case "de":
							result = value_de ?? value;
							break;

						case "fr":
							result = value_fr ?? value;
							break;

						case "it":
							result = value_it ?? value;
							break;

						case "es":
							result = value_es ?? value;
							break;

						case "pt":
							result = value_pt ?? value;
							break;

						case "ru":
							result = value_ru ?? value;
							break;

						case "pl":
							result = value_pl ?? value;
							break;

						case "zh":
                        case "zh-cn":
							result = value_cn ?? value;
							break;

						case "ko":
							result = value_ko ?? value;
							break;

                        case "tr":
                            result = value_tr ?? value;
                            break;

                        case "fi":
                            result = value_fi ?? value;
                            break;

						// Any other default language, including "en", uses the Value column.
						default:
							result = value;
							break;
					}
				}
			}

			// A found row whose Value is null and whose chosen language column is also null
			// returns null rather than an empty string.
			return result;
		}
	}
}
