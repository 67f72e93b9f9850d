using System.Text.RegularExpressions;
using System.Configuration;
using System.Web;
using Zeta.EnterpriseLibrary.Web.Base;
using Zeta.EnterpriseLibrary.Common;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
    public class ApplicationHelper
    {
        /// <summary>
        /// Wandelt Grichische Buchstaben im angegebenen String (HTML) in HTML Entities um, 
        /// sowie auch den String "equal" (für Cramer-V-Berechnungen) in ein Bild-Tag mit dem 
        /// equal-Image.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ReplaceGreekCharsHtml(string s)
        {
            // Order matters. The longer "/SSS", "/SS" and "/S" forms are rewritten before the bare
            // "D" rule, so those fractions come out whole.
            s = Regex.Replace(s, @"\bD\s*/\s*SSS\b", "&Delta;/YYY", RegexOptions.None);
            s = Regex.Replace(s, @"\bS\s*/\s*SS\b", "Y/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*SS\b", "&Delta;/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*S\b", "&Delta;/Y", RegexOptions.None);
            // A bare D becomes Δ only when the next character is not a word character, an
            // apostrophe, a period or a hyphen. This keeps "D." and "D-" unchanged. A D at the
            // very end of the string is also left alone, because a following character is
            // required.
            s = Regex.Replace(s, @"\bD([^\w'\.\-])", "&Delta;$1", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*YYY\b", "&Delta;/YYY", RegexOptions.None);
            s = Regex.Replace(s, @"\bS\s*/\s*YY\b", "Y/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*YY\b", "&Delta;/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*Y\b", "&Delta;/Y", RegexOptions.None);
            // The ^equal^ marker is replaced with an image tag rooted at the application path.
            s = s.Replace("^equal^", "<img runat=server src='" + PageBase.ReplaceTilde("~") + "/images/Character_Estimated_8pt.gif' align=absmiddle />");

            return s;
        }

        /// <summary>
        /// Wandelt Grichische Buchstaben im angegebenen String (HTML) so um, dass diese korrekt als griechische Buchstaben angezeigt werden
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ReplaceGreekChars(string s)
        {
            s = Regex.Replace(s, @"\bD\s*/\s*SSS\b", "Δ/YYY", RegexOptions.None);
            s = Regex.Replace(s, @"\bS\s*/\s*SS\b", "Y/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*SS\b", "Δ/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*S\b", "Δ/Y", RegexOptions.None);
            s = Regex.Replace(s, @"\bD([^\w'\.\-])", "Δ$1", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*YYY\b", "Δ/YYY", RegexOptions.None);
            s = Regex.Replace(s, @"\bS\s*/\s*YY\b", "Y/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*YY\b", "Δ/YY", RegexOptions.None);
            s = Regex.Replace(s, @"\bD\s*/\s*Y\b", "Δ/Y", RegexOptions.None);

            return s;
        }

        /// <summary>
        /// Gibt <c>true</c> zurück, wenn die Applikation auf dem Produktionsserver läuft.
        /// </summary>
        public static bool IsProductionEnvironment
        {
            // This is simply the negation, so it is also true in the test environment.
            get { return !IsDevelopmentEnvironment; }
        }

        /// <summary>
        /// Gibt <c>true</c> zurück, wenn die Applikation auf dem Entwicklungsserver läuft.
        /// </summary>
        public static bool IsDevelopmentEnvironment
        {
            get
            {
                string setting = ConfigurationManager.AppSettings["IsDevelopmentEnvironment"];
                // Only "1" or "true", in any case, turns this on. A missing or any other value
                // means development is off.
                return (!string.IsNullOrEmpty(setting) && (setting == "1" || setting.ToLower() == "true"));
            }
        }

        /// <summary>
        /// Bestimmt, ob für das angegebene Hostnamen eine lokale Entwicklung vorliegt oder nicht.
        /// </summary>
        /// <param name="hostname"></param>
        /// <returns></returns>
        public static bool IsLocalTesting(string hostname)
        {
            return IsDevelopmentEnvironment && (hostname.ToLower() == "localhost" || hostname.ToLower() == "127.0.0.1");
        }

        /// <summary>
        /// Gibt <c>true</c> zurück, wenn die Applikation in der Weboberfläche ausgeführt wird, und <c>false</c>, wenn das nicht der Fall ist.
        /// </summary>
        public static bool IsWebEnvironment
        {
            // The Handler check also excludes a web request that has no page handler yet.
            get { return HttpContext.Current != null && HttpContext.Current.Handler != null; }
        }

        /// <summary>
        /// Gibt <c>true</c> zurück, wenn die Oberfläche in einem Designer (Visual Studio, Blend)
        /// statt in der Applikation geladen wird.
        /// </summary>
        public static bool IsDesignMode
        {
            // The designers host the controls in their own processes; the program never runs there.
            get
            {
                string process = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime
                    || process == "devenv" || process == "XDesProc" || process == "Blend";
            }
        }

        /// <summary>
        /// Gibt <c>true</c> zurück, wenn die Applikation in der Testumgebung ausgeführt wird, 
        /// und <c>false</c>, wenn das nicht der Fall.
        /// </summary>
        public static bool IsTestEnvironment
        {
            get
            {
                return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["IsTestEnvironment"], false);
            }
        }

        /// <summary>
        /// Gibt den aktuellen Ausführungsenvironment des Products zurück.
        /// Ist <see cref="IsDevelopmentEnvironment"/>, wird <c>"Development"</c> zurückgegeben; 
        /// ist <see cref="IsProductionEnvironment"/>, wird <c>"Production"</c> zurückgegeben.
        /// </summary>
        public static string Environment
        {
            get
            {
                // Development comes before Test. If both settings are on, the result is
                // "Development".
                if (IsDevelopmentEnvironment)
                {
                    return "Development";
                }
                else
                {
                    if (IsTestEnvironment)
                    {
                        return "Test";
                    }
                    else
                    {
                        return "Production";
                    }
                }
            }
        }

    }
}
