using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System;
using System.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Article
{
    /// <summary>
    /// Beinhaltet die Artikelklasse
    /// </summary>
    public class ArticleType : DboBase, IComparable
    {
        #region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der ArticleType-Klasse
        /// </summary>
        /// <param name="appHost">AppHost</param>
        public ArticleType(IVapHost appHost) : base(appHost)
        {
            // The texts start in the current user's language. Name and Description read them in
            // the default language.
            NameMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
            DescriptionMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
        }

        #endregion

        #region DboBase Members
        
        /// <summary>
        /// löscht die Tabellenzeile
        /// </summary>
        public override void Delete()
        {
            // Rows are keyed by Type, not by ID. A Type of 0 or less counts as empty, and nothing
            // is deleted.
            if (!IsEmpty)
                AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [Type]={1}",
                    TableName, Type));
        }

        /// <summary>
        /// updated die Tabellenzeile 
        /// </summary>
        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
            {
                // This select uses the same Type key. If no row matches, a new row is added, so
                // saving a new Type inserts it.
                updater.Open(string.Format("SELECT * FROM [{0}] WHERE [Type]={1}", TableName, Type));
                DataRow row = updater.CheckGetOrAddNewRow();
                Store(row);
                // Update is called without ref _id. The key here is Type, which the caller sets.
                updater.Update();
            }
        }

        /// <summary>
        /// wandelt diese Klasse in ihre Stringdarstellung um
        /// </summary>
        /// <returns>gibt die Stringdarstellung der Artikelklasse zurück</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// stellt die Zeile mit den Informationen der relevanten Felder in einer DataRow zur Verfügung
        /// </summary>
        /// <param name="row">übergebene Zeile, die die Informationen enthält</param>
        public override void Load(DataRow row)
        {
            base.Load(row);

            if (row == null)
                return;

            // Type is the table key and drives IsEmpty, IsCompressor and IsAggregate.
            DBHelper.ReadField(out Type, row["Type"]);

            foreach (LanguageString ls in NameMl)
            {
                DBHelper.ReadField(out string result, row["Name" + ls.DbFieldSuffix]);
                ls.Text = result;
            }

            foreach (LanguageString ls in DescriptionMl)
            {
                DBHelper.ReadField(out string result, row["Description" + ls.DbFieldSuffix]);
                ls.Text = result;
            }
        }

        /// <summary>
        /// Speichert die aktuelle Klasse in einer übergebenen DataRow
        /// </summary>
        /// <param name="row">übergebene Zeile in der die Daten gespeichert werden</param>
        protected override void Store(DataRow row)
        {
            base.Store(row);

            if (row == null)
                return;

            // Writing Type back can move the row to another key if Type was changed after loading.
            row["Type"] = DBHelper.WriteField(Type);

            foreach (LanguageString ls in NameMl)
            {
                row["Name" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
            }

            foreach (LanguageString ls in DescriptionMl)
            {
                row["Description" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
            }
        }

        #endregion

        #region IArticle-Members

        /// <summary>
        /// erlaubt die Suche in der DataBase nach passenden Informationen
        /// gibt den Namen der Tabelle aus der Datenbank zurück
        /// </summary>
        public static string TableName => "ArticleTypes";

        /// <summary>
        /// gibt true zurück, falls die Artikelklasse keinen gültigen Typ hat,
        /// ansonsten false
        /// </summary>
        public bool IsEmpty => Type <= 0;

        /// <summary>
        /// gibt den übersetzten Namen zurück
        /// </summary>
        public string Name => NameMl.GetString(AppHost.Settings.DefaultLanguage);

        /// <summary>
        /// gibt die übersetzte Beschreibung zurück
        /// </summary>
        public string Description => DescriptionMl.GetString(AppHost.Settings.DefaultLanguage);

        /// <summary>
        /// gibt zurück, ob es sich um einen Verdichter handelt
        /// </summary>
        public bool IsCompressor => Type == 1;

        /// <summary>
        /// gibt zurück, ob es sich um ein Aggregat handelt
        /// </summary>
        public bool IsAggregate => Type == 2 || Type == 3;

        /// <summary>
        /// gibt den Typ der Artikelklasse zurück
        /// </summary>
        public int Type;

        /// <summary>
        /// gibt den Namen des Artikels der Datenbank zurück
        /// </summary>
        public LanguageStringCollection NameMl;

        /// <summary>
        /// gibt die Beschreibung des Artikels der Datenbank zurück
        /// </summary>
        public LanguageStringCollection DescriptionMl;

        #endregion

        #region IComparable Members

        /// <summary>
        /// vergleicht das übergebene Objekt vom Typ ArticleType anhand des Typs mit dem aktuellen Objekt
        /// </summary>
        /// <param name="obj">übergebenes Objekt</param>
        /// <returns>gibt die relative Reihenfolge der beiden Typen zurück</returns>
        public int CompareTo(object obj)
        {
            ArticleType compare = obj as ArticleType;
            
            // Types are ordered by number only. With the as cast, a null obj or one of another
            // class throws a NullReferenceException here.
            return Type.CompareTo(compare.Type);
        }

        #endregion
    }
}
