using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Article
{
    /// <summary>
    /// Beschreibt ein in der Datenbank hinterlegtes Revisionsstatus eines Artikels
    /// </summary>
    public class ArticleSizeRevision : DboBase
    {
        /// <summary>
        /// Erstellt eine neue Instanz der ArticleSizeRevision-Klasse
        /// </summary>
        /// <param name="appHost"></param>
        public ArticleSizeRevision(IVapHost appHost) : base(appHost)
        {
        }
        
        /// <summary>
        /// Schlüsseltyp der für diesen Artikel gültigen Revision
        /// </summary>
        public string RevisionKeyType { get; set; }
        
        /// <summary>
        /// Bezeichner (Bestellnummer/Kennziffer) der für diesen Artikel gültigen Revision
        /// </summary>
        public string RevisionKey { get; set; }

        /// <summary>
        /// Lädt die Daten aus der übergebenen Datenbankzeile
        /// </summary>
        /// <param name="row">Datenbankzeile mit den Daten des Artikels</param>
        public override void Load(DataRow row)
        {
            base.Load(row);

            // These fields are read without a null check on row, unlike the other classes. Both
            // columns must be present in the row.
            RevisionKey = DBHelper.ReadFieldString(row["RevisionKey"]);
            RevisionKeyType = DBHelper.ReadFieldString(row["RevisionKeyType"]);
        }
    }
}
