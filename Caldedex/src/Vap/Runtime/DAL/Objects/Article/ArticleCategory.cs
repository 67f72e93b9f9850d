using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Data;
using System;

namespace Caldedex.Vap.Runtime.DAL.Objects.Article
{

    /// <summary>
    /// Beinhaltet die Kategorie eines Artikels
    /// </summary>
    public class ArticleCategory : DboBase, ICloneable, IComparable
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ArticleCategory-Klasse
        /// </summary>
        /// <param name="appHost">AppHost</param>
        public ArticleCategory(IVapHost appHost) : base(appHost)
        {
            // Every text collection starts in the current user's language, while Name and the
            // description getters read them in the default language. So the two languages can
            // differ.
            NameMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
            DescriptionShortMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
            DescriptionLongMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
        }

        #region DboBase Members

        /// <summary>
        /// löscht die Tabellenzeile
        /// </summary>
        public override void Delete()
        {
            if (IsEmpty)
                return;

            // ID is formatted straight into the SQL text. It always stays numeric, so no parameter
            // is used here. An empty category never reaches this line.
            AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
        }

        /// <summary>
        /// updated die Tabellenzeile 
        /// </summary>
        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
            {
                // If no row with this ID exists, the select returns nothing and the next call adds
                // a new row. Store therefore both inserts and updates.
                updater.Open(string.Format("SELECT * FROM [{0}] WHERE ID={1}", TableName, ID));
                DataRow row = updater.CheckGetOrAddNewRow();
                Store(row);
                // Update writes back through ref _id, so this object holds the database ID after
                // the first save.
                updater.Update(ref _id, TableName);
            }
        }

        /// <summary>
        /// wandelt diese Klasse in ihre Stringdarstellung um
        /// </summary>
        /// <returns>gibt die Stringdarstellung der Artikelkategorie zurück</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// gibt den Namen der aktuellen Artikelkategorie in der Standardsprache zurück
        /// </summary>
        public string Name
        {
            // This reads the default language, not the current user's language.
            get => NameMl.GetString(AppHost.Settings.DefaultLanguage);
        }

        /// <summary>
        /// gibt die Kurzbeschreibung der aktuellen Artikelkategorie in der Standardsprache zurück
        /// </summary>
        public string DescriptionShort
        {
            get => DescriptionShortMl.GetString(AppHost.Settings.DefaultLanguage);
        }

        /// <summary>
        /// gibt die lange Beschreibung der aktuellen Artikelkategorie in der Standardsprache zurück
        /// </summary>
        public string DescriptionLong
        {
            get => DescriptionLongMl.GetString(AppHost.Settings.DefaultLanguage);
        }

        /// <summary>
        /// gibt die Anzahl der Artikel mit dieser Kategorie zurück
        /// </summary>
        public int AssociatedArticlesCount => ConvertHelper.ToInt32(AppHost.DataQuerier.ExecuteValue(
                "SELECT COUNT(*) FROM [" + Article.TableName + "] WHERE [ArticleCategoryID]= @ArticleCategoryID",
                AppHost.DataQuerier.CreateParameterCollection(
                    AppHost.DataQuerier.CreateParameter("@ArticleCategoryID", ID))),
                0);


        /// <summary>
        /// stellt die Zeile mit den Informationen der relevanten Felder in einer DataRow zur Verfügung
        /// </summary>
        /// <param name="row">übergebene Zeile, die die Informationen enthält</param>
        public override void Load(DataRow row)
        {
            // base.Load runs before the null check, so the base class must cope with a null row on
            // its own.
            base.Load(row);

            if (row != null)
            {
                DBHelper.ReadField(out IsDefaultCategory,row["IsDefaultCategory"]);
                DBHelper.ReadField(out OrderPosition,row["OrderPosition"]);

                // Each language has its own column, named from the base name plus DbFieldSuffix. A
                // language in the collection with no such column will throw on the row access.
                foreach (LanguageString ls in NameMl)
                {
                    DBHelper.ReadField(out string result, row["Name" + ls.DbFieldSuffix]);
                    ls.Text = result;
                }

                foreach (LanguageString ls in DescriptionShortMl)
                {
                    DBHelper.ReadField(out string result, row["DescriptionShort" + ls.DbFieldSuffix]);
                    ls.Text = result;
                }

                foreach (LanguageString ls in DescriptionLongMl)
                {
                    DBHelper.ReadField(out string result, row["DescriptionLong" + ls.DbFieldSuffix]);
                    ls.Text = result;
                }
            }
        }


        /// <summary>
        /// Speichert die aktuelle Klasse in einer übergebenen DataRow
        /// </summary>
        /// <param name="row">übergebene Zeile in der die Daten gespeichert werden</param>
        protected override void Store(DataRow row)
        {
            base.Store(row);

            if (row != null)
            {
                // Column names and suffixes must match those read in Load, or a save and reload
                // will not round-trip.
                row["IsDefaultCategory"] = DBHelper.WriteField(IsDefaultCategory);
                row["OrderPosition"] = DBHelper.WriteField(OrderPosition);

                foreach (LanguageString ls in NameMl)
                {
                    row["Name" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
                }

                foreach (LanguageString ls in DescriptionShortMl)
                {
                    row["DescriptionShort" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
                }

                foreach (LanguageString ls in DescriptionLongMl)
                {
                    row["DescriptionLong" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
                }
            }
        }

        #endregion

        #region IArticle-Members

        /// <summary>
        /// erlaubt die Suche in der DataBase nach passenden Informationen
        /// gibt den Namen der Tabelle aus der Datenbank zurück
        /// </summary>
        public static string TableName => "ArticleCategories";

        /// <summary>
        /// gibt an, ob dies die Standardkategorie ist
        /// </summary>
        public bool IsDefaultCategory;

        /// <summary>
        /// gibt die Sortierposition wieder
        /// </summary>
        public int OrderPosition;

        /// <summary>
        /// gibt den Namen der Kategorie der Datenbank zurück
        /// </summary>
        public LanguageStringCollection NameMl;

        /// <summary>
        /// gibt die Kurzbeschreibung der Kategorie der Datenbank zurück
        /// </summary>
        public LanguageStringCollection DescriptionShortMl;

        /// <summary>
        /// gibt die lange Beschreibung der Kategorie der Datenbank zurück
        /// </summary>
        public LanguageStringCollection DescriptionLongMl;

        #endregion

        #region ICloneable Members

        /// <summary>
        /// kopiert die aktuelle Kategorie in eine neue Instanz der Kategorie
        /// </summary>
        /// <returns>gibt die kopierte Kategorie zurück</returns>
        public object Clone()
        {
            // CopyFrom also copies ID and UniqueID, so the clone points to the same database row.
            // Storing the clone overwrites the original.
            ArticleCategory cat = new ArticleCategory(AppHost);
            cat.CopyFrom(this);
            return cat;
        }

        #endregion            
        #region ICopyFrom Members

        /// <summary>
        /// kopiert die als Object übergebene Kategorie in die aktuelle Kategorie
        /// </summary>
        /// <param name="o">Object, aus dem kopiert werden soll</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            ArticleCategory ca = (ArticleCategory)o;
            _id=ca.ID;
            UniqueID = ca.UniqueID;
            IsDefaultCategory = ca.IsDefaultCategory;
            OrderPosition = ca.OrderPosition;
            // The text collections are cloned rather than shared, so editing a copy's texts leaves
            // the source unchanged.
            NameMl = ca.NameMl.Clone() as LanguageStringCollection;
            DescriptionShortMl = ca.DescriptionShortMl.Clone() as LanguageStringCollection;
            DescriptionLongMl = ca.DescriptionLongMl.Clone() as LanguageStringCollection;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// vergleicht das als Argument übergebene Objekt von der Kategorie mit dem aktuellen Objekt
        /// </summary>
        /// <param name="obj">übergebenes Kategorieobjekt das verglichen wird</param>
        /// <returns>gibt die relative Reihenfolge der beiden Kategorien zurück</returns>
        public int CompareTo(object obj)
        {
            // The cast throws on an object that is not an ArticleCategory. A null obj fails once
            // cat is used.
            ArticleCategory cat = (ArticleCategory)obj;

            // Sort order: OrderPosition ascending first. When positions are equal, the default
            // category comes first, then the name in the default language decides. For example,
            // positions 2 and 2 with the first marked default give -1.
            if (OrderPosition == cat.OrderPosition)
            {
                if (IsDefaultCategory == cat.IsDefaultCategory)
                    return Name.CompareTo(cat.Name);
                if (!IsDefaultCategory)
                    return 1;
                return -1;
            }
            return OrderPosition.CompareTo(cat.OrderPosition);
        }

        #endregion
    }
}
