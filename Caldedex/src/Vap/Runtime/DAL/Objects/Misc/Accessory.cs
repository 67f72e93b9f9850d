/*
 * Represents one row of the Accessories table, which links an article to an accessory text block
 * and, optionally, to a footnote text block by their integer IDs. Load and the protected
 * Store(DataRow) map those three ID columns. The public Store opens an updater on the row with the
 * current ID, fills that row and writes it back. The related objects are fetched through
 * AppHost.DboManager on first property access and then cached. Sorting goes by the linked text
 * block's OrderPosition, then by ID.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Data.Common;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class Accessory : DboBase ,IComparable
	{
		#region private fields
		/// <summary>
		/// Foreign keys read by Load and written by Store(DataRow); the lazy properties below
		/// resolve them to objects.
		/// </summary>
		private int _articleID;
		private int _accessoryTextBlockID;
		private int _footnoteID;
		/// <summary>
		/// Caches for the lazy properties; the ID setters leave them as they are, so a filled cache
		/// keeps its object.
		/// </summary>
		private FootnoteTextBlock _footnote;
		Article.Article _article;
		AccessoryTextBlock _accessoryTextBlock;
		#endregion


		#region c'tors
		public Accessory(IVapHost appHost)
			: base(appHost)
		{

		}
		#endregion


        #region public methods

        #region CopyFromArticleToArticle
        public static void CopyFromArticleToArticle(Article.Article from, Article.Article to, IVapDataQuerier dataQuerier)
        {
            if (from == null || to == null || from.ID == to.ID)
                return;

            string sql = string.Format(@"EXECUTE [CopyAccessoriesFromArticleToArticle] 
					@FromArticleID={0}, 
					@ToArticleID={1}",
						 from.ID, to.ID);
            dataQuerier.ExecuteNonQuery(sql);
        }
        #endregion

        #region Delete
        public override void Delete()
		{
			// IsEmpty comes from the base class; when it is true, no statement is sent.
			if (!IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
			}
		}
		#endregion
        #region Store
        public override void Store()
        {
            using (IAdoNetUpdater updater = this.AppHost.DataQuerier.CreateUpdater())
            {
                updater.Open("SELECT * FROM [Accessories] WHERE ID= @ID", this.AppHost.DataQuerier.CreateParameterCollection(new[] { this.AppHost.DataQuerier.CreateParameter("@ID", this.ID) }));
                // This row is then filled by Store(row) and handed back to the updater.
                DataRow row = updater.CheckGetOrAddNewRow();
                Store(row);
                // _id is passed by reference so the updater can write the stored row's ID back
                // into this object.
                updater.Update(ref this._id, TableName);
            }
        }

        public override void Load(DataRow row)
		{
			// The base class loads its part first; a null row then stops the method before any
			// column is read.
			base.Load(row);

			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _articleID, row["ArticleID"]);
			DBHelper.ReadField(out _accessoryTextBlockID, row["AccessoryTextBlockID"]);
			DBHelper.ReadField(out _footnoteID, row["FootnoteID"]);
		}

		/// <summary>
		/// ID is not written here, because the public Store gives _id to the updater instead.
		/// </summary>
		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
			{
				return;
			}

			row["ArticleID"] = DBHelper.WriteField(_articleID);
			row["AccessoryTextBlockID"] = DBHelper.WriteField(_accessoryTextBlockID);
			row["FootnoteID"] = DBHelper.WriteField(_footnoteID);
		}
        #endregion

        #region TableName
        private static string TableName
		{
			get
			{
				return "Accessories";
			}
		}
        #endregion

        #region public properties
        public int ArticleID
		{
			get
			{
				return _articleID;
			}
			set
			{
				_articleID = value;
			}
		}

		public int AccessoryTextBlockID
		{
			get
			{
				return _accessoryTextBlockID;
			}
			set
			{
				_accessoryTextBlockID = value;
			}
		}

		public int FootnoteID
		{
			get
			{
				return _footnoteID;
			}
			set
			{
				_footnoteID = value;
			}
		}


		public Article.Article Article
		{
			get
			{
				// A null result is not cached, so every later access queries again.
				if (_article == null)
				{
					_article = AppHost.DboManager.GetArticleByID(_articleID);
				}
				return _article;
			}
		}
		#endregion

		public AccessoryTextBlock AccessoryTextBlock
		{
			get
			{
				if (_accessoryTextBlock == null)
				{
					_accessoryTextBlock = AppHost.DboManager.GetAccessoryTextBlockByID(_accessoryTextBlockID);
				}
				return _accessoryTextBlock;
			}
		}

        #region Footnote
        public FootnoteTextBlock Footnote
		{
			get
			{
				if (_footnote == null)
				{
					_footnote = AppHost.DboManager.GetFootnoteTextBlockByID(_footnoteID);
				}
				return _footnote;
			}
		}

		public int FootnoteIndex
		{
			get
			{
				// Reads through Footnote, so the first call triggers the footnote lookup.
				return Footnote.Index;
			}
		}

		public bool HasFootnote
		{
			get
			{
				// Only positive IDs count as a footnote; 0 or a negative value means none.
				return FootnoteID > 0;
			}
		}
		#endregion



		#region Clone

		/// <summary>
		/// CopyFrom copies the ID and the keys but not the cached objects, so the clone loads its
		/// own on first access.
		/// </summary>
		public object Clone()
		{
			Accessory accessory = new Accessory(AppHost);
			accessory.CopyFrom(this);
			return accessory;
		}
		#endregion

		#region CopyFrom
		public override void CopyFrom(object o)
		{
			// If o is not an Accessory, only the base class part is copied.
			base.CopyFrom(o);

			Accessory cl = o as Accessory;
			if (cl != null)
			{
				_id = cl.ID;
				_articleID = cl._articleID;
				_accessoryTextBlockID = cl._accessoryTextBlockID;
				_footnoteID = cl._footnoteID;
			}
		}
		#endregion


		#endregion


		#region IComparable Members

		/// <summary>
		/// Both text blocks load lazily here. For example, positions 3 and 5 give 3 - 5 = -2, and
		/// equal positions with IDs 10 and 4 give 6.
		/// </summary>
		public int CompareTo(object obj)
		{
			Accessory accessory = obj as Accessory;
			AccessoryTextBlock attb = this.AccessoryTextBlock;
			AccessoryTextBlock attbObj = accessory.AccessoryTextBlock;

			if (attb.OrderPosition == attbObj.OrderPosition)
			{
				return _id - accessory.ID;
			}
			else
			{
				return attb.OrderPosition - attbObj.OrderPosition;
			}
		}
		#endregion
	}
}
