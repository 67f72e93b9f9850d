/*
 * Maps one row of the VAPCapacityDataRanges table to an object tied to an article, with two flags
 * and a multilingual name. Load reads the columns, taking one Name column per entry of the
 * language collection; the protected Store(row) writes the same columns back, and the public
 * Store() opens an updater on the row with this ID, adds a row when none is found, fills it and
 * saves it, getting the ID back by ref. Before that save, a set IsBooster or IsOnlineCatalogue
 * flag is first cleared on every range of the same article. CopyTo passes the copying to a stored
 * procedure.
 */
using System;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class VapCapacityDataRange : DboBase, ICloneable, IComparable
    {

        #region Fields (4) 

        private int articleID;
        private bool isBooster;
        private bool isOnlineCatalogue;
        private LanguageStringCollection nameML;

        #endregion Fields 

        #region Constructors (1) 

        public VapCapacityDataRange(BLL.Base.AppHost.IVapHost appHost)
            : base(appHost)
        {
            // The entries of this collection decide which Name columns Load reads and Store
            // writes, because both loops build a column name from each entry's DbFieldSuffix.
            nameML = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
        }

        #endregion Constructors 

        #region Properties (6) 

        public int ArticleID
        {
            get { return articleID; }
            set { articleID = value; }
        }

        public bool IsBooster
        {
            get { return isBooster; }
            set { isBooster = value; }
        }

        public bool IsOnlineCatalogue
        {
            get { return isOnlineCatalogue; }
            set { isOnlineCatalogue = value; }
        }

        public LanguageStringCollection NameML
        {
            get { return nameML; }
        }

        public string Name
        {
            // Reads the default-language string, not the user language the collection was created
            // with. ToString falls back to the bare ID when this is null.
            get { return nameML.GetString(AppHost.Settings.DefaultLanguage); }
        }

        public Objects.Article.Article Article
        {
            // Looked up through DboManager on every access and not cached, so a changed ArticleID
            // shows up at once.
            get { return AppHost.DboManager.GetArticleByID(ArticleID); }
        }

        public string TableName
        {
            get { return "VAPCapacityDataRanges"; }
        }

        #endregion Properties 

        #region Methods (8) 

        // Public Methods (7) 

        public object Clone()
        {
            var newObj = new VapCapacityDataRange(AppHost);
            newObj.CopyFrom(this);
            return newObj;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            var newObj = o as VapCapacityDataRange;
            System.Diagnostics.Debug.Assert(newObj != null);
            _id = newObj._id;
            articleID = newObj.articleID;
            isBooster = newObj.isBooster;
            isOnlineCatalogue = newObj.isOnlineCatalogue;
            // The name collection is cloned, so editing the copy's names leaves the source's names
            // unchanged. The other fields are value types and are copied directly.
            nameML = newObj.nameML.Clone() as LanguageStringCollection;
        }

        public int CompareTo(object obj)
        {
            var newObj = obj as VapCapacityDataRange;
            System.Diagnostics.Debug.Assert(newObj != null);
            // Orders by ID only; the name plays no part. The assert only runs in debug builds, so
            // a null or foreign argument reaches newObj.ID as null there.
            return _id.CompareTo(newObj.ID);
        }

        public override void Delete()
        {
            // Runs the delete for whatever _id holds; no IsEmpty check comes first.
            AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM VAPCapacityDataRanges WHERE ID = @ID",
                AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", _id)));
        }

        public override void Load(System.Data.DataRow row)
        {
            base.Load(row);
            if (row != null)
            {
                DBHelper.ReadField(out _id, row["ID"]);
                DBHelper.ReadField(out articleID, row["ArticleID"]);

                DBHelper.ReadField(out isBooster, row["IsBooster"]);
                DBHelper.ReadField(out isOnlineCatalogue, row["IsOnlineCatalogue"]);
                foreach (LanguageString ls in nameML)
                {
                    string tmp;
                    // An entry whose suffix is S reads column "Name" + S into that entry's Text.
                    DBHelper.ReadField(out tmp, row["Name" + ls.DbFieldSuffix]);
                    ls.Text = tmp;
                }
            }
        }

        protected override void Store(System.Data.DataRow row)
        {
            base.Store(row);
            if (row != null)
            {
                row["ArticleID"] = DBHelper.WriteField(articleID);

                row["IsBooster"] = DBHelper.WriteField(isBooster);
                row["IsOnlineCatalogue"] = DBHelper.WriteField(isOnlineCatalogue);
                foreach (LanguageString ls in nameML)
                {
                    row["Name" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
                }
            }
        }

        public override void Store()
        {
            // The UPDATE clears the flag on every range of this article, this row included if it
            // is already stored. The save below then writes true back, so after Store only this
            // range carries the flag for the article.
            if (isBooster)
            {
                AppHost.DataQuerier.ExecuteNonQuery(string.Format("UPDATE [{0}] SET IsBooster=0 WHERE ArticleID=@ArticleID", TableName),
                    AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ArticleID", ArticleID)));
            }
            if (isOnlineCatalogue)
            {
                AppHost.DataQuerier.ExecuteNonQuery(string.Format("UPDATE [{0}] SET IsOnlineCatalogue=0 WHERE ArticleID=@ArticleID", TableName),
                    AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ArticleID", ArticleID)));
            }

            using (IAdoNetUpdater conn = AppHost.DataQuerier.CreateUpdater())
            {
            	conn.Open("SELECT * FROM [VAPCapacityDataRanges] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
            	// Reuses the row found for this ID, or appends a new one when the query returned
            	// none.
            	System.Data.DataRow row = conn.CheckGetOrAddNewRow();
            	Store(row);
            	// _id is passed by ref, so a newly inserted range picks up the ID the database
            	// gave it.
            	conn.Update(ref _id, TableName);
            }
        }
        public override string ToString()
        {
            if (Name == null)
            {
                return string.Format("Bereich #{0}", _id);
            }
            else
            {
                return string.Format("{0} (#{1})", Name, _id);
            }
        }

        public void CopyTo(Objects.Article.Article targetArticle)
        {
            AppHost.Loggger.LogInfo(string.Format("Copying VapCapacityDataRange with ID '{0}' to Article '{1}' with ID '{2}'", _id, targetArticle, targetArticle.ID));
            // The copy itself happens in the stored procedure, which gets this range's ID as
            // @SourceID and the target's ID. The log line before it already reads
            // targetArticle.ID, so a null target fails there.
            AppHost.DataQuerier.ExecuteRow("CopyVapCapacityDataRange", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@SourceID", _id), AppHost.DataQuerier.CreateParameter("@ArticleID", targetArticle.ID)));
        }
        #endregion Methods 
    }

}
