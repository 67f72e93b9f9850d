using System.Linq;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.Article;

namespace Caldedex.Vap.Runtime.DAL.Extensions
{
    /// <summary>
    /// Stellt Erweiterungsmethoden für die Klasse Artikel zur Verfügung
    /// </summary>
    public static class ArticleExtension
    {
        /// <summary>
        /// Gibt die Überschrift der Ersatzteiltabelle zurück
        /// </summary>
        /// <param name="this">Artikel</param>
        /// <returns>Titel der Ersatzteiltabelle</returns>
        public static string GetSparePartListTitle(this Article @this)
        {
            // Without a RevisionKey, only the base title is shown. Otherwise the suffix is built
            // as "(type-text part-text key)", with the type text looked up from the resource
            // "Vap.General.RevisionKeyType_" plus RevisionKeyType.
            return string.IsNullOrEmpty(@this.RevisionKey)
                ? @this.AppHost.ResMan["ArticleAspx.Html.SparePartsText1"]
                : @this.AppHost.ResMan["ArticleAspx.Html.SparePartsText1"] + " (" + @this.AppHost.ResMan["Vap.General.RevisionKeyType_" + @this.RevisionKeyType] + " " + @this.AppHost.ResMan["Vap.General.RevisionKeyPart1"] + " " + @this.RevisionKey + ")";
        }

        /// <summary>
        /// Gibt den für das Kältemittelspezifische Produktnamen des Artikels zurück
        /// <para>Kontrolliert, ob spezielle Typschlüssel zurückgegeben werden sollen oder nicht</para>
        /// </summary>
        /// <param name="this">Artikel</param>
        /// <param name="ashrae">Kältemittel-Ashrae</param>
        /// <param name="addRevisionKey">Revisionsstatus anhängen</param>
        /// <returns>Vollständiger Produktname</returns>
        public static string GetDisplayName(this Article @this, string ashrae, bool addRevisionKey = false)
        {
            // Refrigerants listed in RefrigerantsWithTitleSuffix switch the name to Description1X.
            // Any other ashrae value, including null, uses Description1.
            var name = @this.AppHost.Settings.RefrigerantsWithTitleSuffix.Contains(ashrae) ? @this.Description1X : @this.Description1;

            // The suffix is added only when it is asked for and a RevisionKey exists. It matches
            // the format used in GetSparePartListTitle.
            if (addRevisionKey && !string.IsNullOrEmpty(@this.RevisionKey))
                name += " (" + @this.AppHost.ResMan["Vap.General.RevisionKeyType_" + @this.RevisionKeyType] + " " + @this.AppHost.ResMan["Vap.General.RevisionKeyPart1"] + " " + @this.RevisionKey + ")";

            return name;
        }
    }
}
