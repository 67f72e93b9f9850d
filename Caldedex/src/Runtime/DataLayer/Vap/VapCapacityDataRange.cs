/*
 * Maps one row of VAPCapacityDataRanges, a named range attached to an article, to an object. Load
 * and Store(DataRow) move the ArticleID, the two flags and one Name column per language between
 * the object and the row. Store() first clears each set flag on all ranges of the same article, so
 * that this range ends up as the only one carrying it, and then saves through an updater. CopyTo
 * duplicates the stored range onto another article through a stored procedure.
 */
using System;
using System.Data;
using AppHost = Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Runtime.DataLayer.Vap
{
	public class VapCapacityDataRange : DboBase , ICloneable , IComparable
	{
		private int articleID;
		private bool isBooster;
		private bool isOnlineCatalogue;
		private Caldedex.Runtime.Data.LanguageStringCollection nameML = new Caldedex.Runtime.Data.LanguageStringCollection(true);

		/// <summary>
		/// Removes the single row whose ID equals _id.
		/// </summary>
		public override void Delete()
		{
			AppHost.Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM VAPCapacityDataRanges WHERE ID = @ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", this._id)));
		}

		/// <summary>
		/// An instance property here, passed to the updater in Store.
		/// </summary>
		public string TableName { get{ return "VAPCapacityDataRanges";} }

		public override void Store()
		{
			// Clears the flag on every range of the article, this one included, before this row is
			// written with the flag set. Example: ranges 4 and 6 belong to one article and 4 is
			// the booster; storing 6 with IsBooster true clears 4 and sets 6.
			if (isBooster)
			{
				AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				"UPDATE [VAPCapacityDataRanges] SET IsBooster=0 WHERE ArticleID=@ArticleID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", this.ArticleID))); 
			}
			// Gives the online catalogue flag the same exclusivity, independently of the booster
			// flag.
			if (isOnlineCatalogue)
			{ 
				AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				"UPDATE [VAPCapacityDataRanges] SET IsOnlineCatalogue=0 WHERE ArticleID=@ArticleID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", this.ArticleID))); 
			}
			// Fetches or adds the row by ID, fills it and writes it back. _id is passed by ref so
			// the updater can set it for a new range.
			using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [VAPCapacityDataRanges] WHERE ID= @ID",
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(
					AppHost.Host.Current.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);

				updater.Update(ref this._id, TableName);
			}
		}

		/// <summary>
		/// Symbolische Bezeichnung
		/// </summary>
		public string Name
		{
			get
			{
				return nameML.GetString();
			}
		}

		public Caldedex.Runtime.DataLayer.Article.Article Article
		{
			get
			{
				// Looked up through DboManager on every read, without caching.
				return AppHost.Host.Current.DboManager.GetArticleByID(this.ArticleID);
			}
		}

		public int ArticleID
		{
			get
			{
				return this.articleID;
			}
			set
			{
				this.articleID = value;
			}
		}

		public bool IsBooster
		{
			get
			{
				return this.isBooster;
			}
			set
			{
				this.isBooster = value;
			}
		}

		public bool IsOnlineCatalogue
		{
			get
			{
				return this.isOnlineCatalogue;
			}
			set
			{
				this.isOnlineCatalogue = value;
			} 
		}


		/// <summary>
		/// Bezeichnung mehrsprachig
		/// </summary>
		public Caldedex.Runtime.Data.LanguageStringCollection NameML
		{
			get
			{
				return nameML;
			}
		}

		public void CopyTo(Caldedex.Runtime.DataLayer.Article.Article targetArticle)
		{
			// Runs the CopyVapCapacityDataRange procedure with this range's ID as the source and
			// the target article's ID. The returned row is not used and this object stays
			// unchanged.
			AppHost.Host.Current.DataQuerier.ExecuteRow("CopyVapCapacityDataRange",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@SourceID", this._id),
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", targetArticle.ID)));
		}

        /// <summary>
        /// Retrives the fields from the supplied DataRow into the object.
        /// </summary>
        /// <param name="row">DataRow containing the dataes.</param>
        public override void Load(DataRow row)
        {
            // The base load runs before the null check, and the fields are read only when a row is
            // present.
            base.Load(row);
            if (row != null)
            {
                DBHelper.ReadField(out this._id, row["ID"]);
                DBHelper.ReadField(out this.articleID, row["ArticleID"]);
                DBHelper.ReadField(out this.isBooster, row["IsBooster"]);
                DBHelper.ReadField(out this.isOnlineCatalogue, row["IsOnlineCatalogue"]);
                string s;
                // Reads one column per language, named "Name" plus the entry's DbFieldSuffix.
                foreach (Caldedex.Runtime.Data.LanguageString ml in nameML)
                {
                    DBHelper.ReadField(out s, row["Name" + ml.DbFieldSuffix]);
                    ml.Text = s;
                }
            }
        }

        /// <summary>
        /// Stores the fields of the object into the supplied DataRow.
        /// </summary>
        /// <param name="row"></param>
        protected override void Store(DataRow row)
        {
            // Writes everything Load reads except ID.
            base.Store(row);
            if (row != null)
            {
                row["ArticleID"] = DBHelper.WriteField(this.articleID);
                row["IsBooster"] = DBHelper.WriteField(this.isBooster);
                row["IsOnlineCatalogue"] = DBHelper.WriteField(this.isOnlineCatalogue);
                foreach (Caldedex.Runtime.Data.LanguageString ml in nameML)
                {
                    row["Name" + ml.DbFieldSuffix] = DBHelper.WriteField(ml.Text);
                }
            }
        }

		public override string ToString()
		{
            // Example: a range with ID 7 and no name gives "Bereich #7"; with a name N it gives "N
            // (#7)".
            if (this.Name == null)
            {
                return string.Format("Bereich #{0}", _id);
            }
			return string.Format("{0} (#{1})", this.Name, _id);
		}

		#region IClonable Members of VapCapacityDataRange

		public object Clone()
		{
			VapCapacityDataRange o = new VapCapacityDataRange();
			o.CopyFrom(this);
			return o;
		}

		public override void CopyFrom(object o)
		{
			// o must be a VapCapacityDataRange. The name collection is cloned, so the copy edits
			// its own names.
			base.CopyFrom(o);
			VapCapacityDataRange r = o as VapCapacityDataRange;
			this._id = r._id;
			this.articleID = r.articleID;
			this.isBooster = r.isBooster;
			this.isOnlineCatalogue = r.isOnlineCatalogue;
			this.nameML = r.nameML.Clone() as Caldedex.Runtime.Data.LanguageStringCollection;
		}

		#endregion

		#region IComparable Members of VapCapacityDataRange

		/// <summary>
		/// Orders by ID alone, ignoring names and flags.
		/// </summary>
		public int CompareTo(object obj)
		{
			VapCapacityDataRange x = obj as VapCapacityDataRange;
			return this._id.CompareTo(x.ID);
		}

		#endregion

	}
}
