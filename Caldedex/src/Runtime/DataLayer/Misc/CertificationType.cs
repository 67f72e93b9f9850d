/*
 * Maps one row of the CertificationTypes table to an object holding a shortcut, an image file
 * name, an order position and multilingual title and description texts, and writes it back. Each
 * lookup (by ID, by shortcut, by shortcut plus German title, and the AllTypes list) ends in
 * Load(DataRow), which fills the fields from the row's columns. Store opens an updater on the row
 * with the current ID, fills that row through Store(DataRow) and hands the ID to the updater.
 * Clone goes through CopyFrom, which clones the language collections so the copy does not share
 * them with its source. Instances sort by OrderPosition, then by Shortcut.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;

namespace Caldedex.Runtime.DataLayer.Misc {
    public class CertificationType : DboBase, ICloneable, IComparable {
        public Caldedex.Runtime.Data.LanguageStringCollection TitleMl = new Caldedex.Runtime.Data.LanguageStringCollection(true);
        public Caldedex.Runtime.Data.LanguageStringCollection DescriptionMl = new Caldedex.Runtime.Data.LanguageStringCollection(true);
        public Caldedex.Runtime.Data.LanguageStringCollection DisplayNameMl = new Caldedex.Runtime.Data.LanguageStringCollection(true);
        public String ImageFilename;
        public String Shortcut;

        /// <summary>
        /// Each new instance asks the database for the table's highest OrderPosition and adds one,
        /// so a highest value of 7 gives 8 and a new type sorts last; Load and CopyFrom overwrite
        /// it.
        /// </summary>
        public int OrderPosition = AppHost.Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;

        /// <summary>
        /// A plain name that exists returns the joined path. A mask such as 'cert?.png', or a plain
        /// name with no file, is searched with Directory.GetFiles in the image folder and the last
        /// match is returned. Null or empty input comes back unchanged, and no match gives null.
        /// </summary>
        public static String MakeFullCertificationImagePath(String imageFilename) {
            if (String.IsNullOrEmpty(imageFilename))
                return imageFilename;

            // The folder setting is joined by plain concatenation, so it must end with a directory
            // separator for the direct existence check to find the file.
            String fullImagePath = AppHost.Host.Current.Settings.CertificationImagesPath + imageFilename;
            if (-1 == fullImagePath.IndexOfAny(new char[] { '?', '*' })) {
                // no op on wildcard chars
                if (Caldedex.Vap.Runtime.Helper.FileHelper.SafeFileExists(fullImagePath))
                    return fullImagePath;
            } // else it's a mask, so no-op too

            String[] matchingFilePaths = Directory.GetFiles(AppHost.Host.Current.Settings.CertificationImagesPath, imageFilename);
            if (null == matchingFilePaths || matchingFilePaths.Length == 0)
                return null;

            int maxIx = matchingFilePaths.Length - 1; // last in sorted list
            if (Caldedex.Vap.Runtime.Helper.FileHelper.SafeFileExists(matchingFilePaths[maxIx]))
                return matchingFilePaths[maxIx];

            return null; // file not found
        }

        /// <summary>
        /// Rows come in OrderPosition order. When the query returns no table, or no row loads as
        /// non-empty, the result is null rather than an empty array.
        /// </summary>
        public static CertificationType[] AllTypes {
            get {
                DataTable dbTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    String.Format("SELECT * FROM [{0}] ORDER BY [OrderPosition]", TableName));
                if (null == dbTable)
                    return null;

                System.Collections.ArrayList articles = new System.Collections.ArrayList(dbTable.Rows.Count);

                foreach (DataRow row in dbTable.Rows) {
                    CertificationType art = new CertificationType();
                    art.Load(row);
                    // Rows that the base class reports as empty after loading are dropped from the
                    // result.
                    if (false == art.IsEmpty) {
                        articles.Add(art);
                    }
                }

                if (0 >= articles.Count)
                    return null;

                return (CertificationType[])articles.ToArray(typeof(CertificationType));
            }
        }

        public void Load(int id) {
            DataRow dbRow = AppHost.Host.Current.DataQuerier.ExecuteRow(
                String.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
            Load(dbRow);
        }

        public void Load(String shortcut) {
            DataRow dbRow = AppHost.Host.Current.DataQuerier.ExecuteRow(
                String.Format("SELECT * FROM [{0}] WHERE [Shortcut]='{1}'", TableName, EscapeSqlString(shortcut)));
            Load(dbRow);
        }

        /// <summary>
        /// Necessary to support 'I'=i and 'i'!='Ä' for fonts that have ligatures for those characters!
        /// </summary>
        /// <param name="shortcut"></param>
        /// <param name="title"></param>
        public void LoadByShortcutAndTitleDeIntelli(String shortcut, String title) {
            // Loads the first row with this shortcut whose Title_de equals the given title
            // ignoring case; when no row matches, the object keeps its current values.
            DataTable dbTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                String.Format("SELECT * FROM [{0}] WHERE [Shortcut]='{1}'", TableName, EscapeSqlString(shortcut)));
            foreach (DataRow row in dbTable.Rows) {
                String title_de = Convert.ToString(row["Title_de"]);
                if (String.Equals(title, title_de, StringComparison.OrdinalIgnoreCase)) {
                    Load(row);
                    break;
                }
            }
        }

        private static String EscapeSqlString(String value) {
            // A null value is passed through unchanged.
            return null == value ? value : value.Replace("'", "''");
        }

        public override void Delete() {
            // An empty object issues no statement; otherwise the row with this ID is deleted.
            if (false == IsEmpty)
                AppHost.Host.Current.DataQuerier.ExecuteNonQuery(String.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
        }

        public override void Store() {
            using (Zeta.EnterpriseLibrary.Data.Base.IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater()) {
                updater.Open(
                    "SELECT * FROM [CertificationTypes] WHERE ID=@ID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)));

                // The row is filled by Store(DataRow), and Update receives _id by reference, so
                // the updater can set the object's ID after the write.
                DataRow dbRow = updater.CheckGetOrAddNewRow();
                Store(dbRow);
                updater.Update(ref _id, TableName);
            }
        }

        public override string ToString() {
            return String.Format("{0} - {1}", Shortcut, Title);
        }

        public string Title {
            get {
                return TitleMl.GetString();
            }
        }

        public string Description {
            get {
                return DescriptionMl.GetString();
            }
        }

        public override void Load(DataRow row) {
            // The base class gets the row before the null check, so it also sees a null row.
            base.Load(row);

            if (null == row)
                return;

            DBHelper.ReadField(out _id, row["ID"]);
            DBHelper.ReadField(out Shortcut, row["Shortcut"]);
            DBHelper.ReadField(out ImageFilename, row["ImageFilename"]);
            DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);

            String dbValue;
            // Each language entry reads the column named by the field prefix plus its
            // DbFieldSuffix, so the collection decides which language columns are read.
            foreach (Caldedex.Runtime.Data.LanguageString ls in TitleMl) {
                DBHelper.ReadField(out dbValue, row["Title" + ls.DbFieldSuffix]);
                ls.Text = dbValue;
            }
            foreach (Caldedex.Runtime.Data.LanguageString ls in DescriptionMl) {
                DBHelper.ReadField(out dbValue, row["Description" + ls.DbFieldSuffix]);
                ls.Text = dbValue;
            }
        }

        protected override void Store(DataRow row) {
            // Writes the same columns that Load reads; the ID is not written here and is handled
            // by the updater in Store().
            base.Store(row);

            if (null == row)
                return;

            row["Shortcut"] = DBHelper.WriteField(Shortcut);
            row["ImageFilename"] = DBHelper.WriteField(ImageFilename);
            row["OrderPosition"] = DBHelper.WriteField(OrderPosition);

            foreach (Caldedex.Runtime.Data.LanguageString ls in TitleMl)
                row["Title" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
            foreach (Caldedex.Runtime.Data.LanguageString ls in DescriptionMl)
                row["Description" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
        }

        private static String TableName {
            get {
                return "CertificationTypes";
            }
        }

        public String Name {
            get {
                return TitleMl.GetString();
            }
        }

        #region ICloneable Members

        public object Clone() {
            CertificationType t = new CertificationType();
            t.CopyFrom(this);
            return t;
        }

        #endregion

        public override void CopyFrom(object o) {
            base.CopyFrom(o);

            // For any other object type only the base copy runs. The cloned collections keep later
            // edits to the copy's texts from reaching the source.
            CertificationType source = (o as CertificationType);
            if (null != source) {
                _id = source.ID;
                Shortcut = source.Shortcut;
                ImageFilename = source.ImageFilename;
                TitleMl = (source.TitleMl.Clone() as Caldedex.Runtime.Data.LanguageStringCollection);
                DescriptionMl = (source.DescriptionMl.Clone() as Caldedex.Runtime.Data.LanguageStringCollection);
                OrderPosition = source.OrderPosition;
            }
        }

        #region IComparable Members

        public int CompareTo(object obj) {
            CertificationType o = (obj as CertificationType);
            // Equal positions fall back to comparing shortcuts, so (2, "B") against (2, "A") is
            // positive, while (1, "Z") sorts before (2, "A").
            if (this.OrderPosition == o.OrderPosition)
                return this.Shortcut.CompareTo(o.Shortcut);

            return this.OrderPosition.CompareTo(o.OrderPosition);
        }

        #endregion

        public void LoadByID(int id) {
            // Runs the same query as Load(int) and fills the object from the returned row.
            DataRow dbRow = AppHost.Host.Current.DataQuerier.ExecuteRow(
                String.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
            Load(dbRow);
        }
    }
}
