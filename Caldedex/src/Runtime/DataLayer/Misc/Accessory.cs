/*
 * Persists an accessory link as a row in Accessories that ties an article ID to an accessory text
 * block ID and a footnote ID. Load, Store and CopyFrom move only these IDs. The matching Article,
 * AccessoryTextBlock and FootnoteTextBlock objects are fetched lazily through the DboManager and
 * cached in fields on first use. CopyFromArticleToArticle copies one article's accessories onto
 * another through a stored procedure, and sorting goes by the text block's OrderPosition, then by
 * ID.
 */
using System;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Vap.Runtime.Base.AppHost;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Runtime.DataLayer.Article;

namespace Caldedex.Runtime.DataLayer.Misc
{
	public class Accessory : DboBase, IComparable
	{
		#region methodes de classe

		/// <summary>
		/// Returns without effect when either article is null or both share an ID; otherwise the
		/// stored procedure does the copying, with both IDs formatted into the command.
		/// </summary>
		public static void CopyFromArticleToArticle(Article.Article from, Article.Article to)
		{
			if (from == null || to == null || from.ID == to.ID)
			{
				// Pas de copie de soi-même dans soi-même!
				return;
			}

			Host.Current.DataQuerier.ExecuteNonQuery(string.Format(
				@"EXECUTE [CopyAccessoriesFromArticleToArticle] 
					@FromArticleID={0}, 
					@ToArticleID={1}", from.ID, to.ID));
		}
		#endregion

		#region DboBase overrides

		public override void Delete()
		{
			if (!this.IsEmpty)
			{
				Host.Current.DataQuerier.ExecuteNonQuery(string.Format(
					@"DELETE FROM [{0}] WHERE [ID]={1}", TableName, this.ID));
			}
		}

		public override void Store()
		{
			using (IAdoNetUpdater updater = Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open(@"SELECT * FROM [Accessories] WHERE ID= @ID", Host.Current.DataQuerier.CreateParameterCollection(
					Host.Current.DataQuerier.CreateParameter(@"@ID", this.ID)));

				DataRow row = updater.CheckGetOrAddNewRow();

				this.Store(row);

				// _id goes by reference so the updater can return the key of a newly inserted row.
				updater.Update(ref this._id, TableName);
			}
		}
		#endregion

		#region DboBase overrides

		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
			{
				return;
			}

			// Only the IDs are read; related objects cached earlier are not reset.
			DBHelper.ReadField(out this._id, row[@"ID"]);
			DBHelper.ReadField(out this._articleID, row[@"ArticleID"]);
			DBHelper.ReadField(out this._accessoryTextBlockID, row[@"AccessoryTextBlockID"]);
			DBHelper.ReadField(out this._footnoteID, row[@"FootnoteID"]);
		}

		protected override void Store(System.Data.DataRow row)
		{
			base.Store(row);

			if (row == null)
			{
				return;
			}

			row["ArticleID"] = DBHelper.WriteField(this._articleID);
			row["AccessoryTextBlockID"] = DBHelper.WriteField(this._accessoryTextBlockID);
			row["FootnoteID"] = DBHelper.WriteField(this._footnoteID);
		}
		#endregion

		#region propriétés

		private static string TableName
		{
			get
			{
				return "Accessories";
			}
		}

		private int _articleID;

		public int ArticleID
		{
			get
			{
				return this._articleID;
			}
			set
			{
				this._articleID = value;
			}
		}

		private int _accessoryTextBlockID;

		public int AccessoryTextBlockID
		{
			get
			{
				return this._accessoryTextBlockID;
			}
			set
			{
				this._accessoryTextBlockID = value;
			}
		}

		private int _footnoteID;

		public int FootnoteID
		{
			get
			{
				return this._footnoteID;
			}
			set
			{
				this._footnoteID = value;
			}
		}

		private FootnoteTextBlock _footnote;

		private Article.Article _article;
		private AccessoryTextBlock _accessoryTextBlock;

		public Article.Article Article
		{
			get
			{
				// The lookup repeats while it yields null; once it succeeds, the cached article is
				// returned even if ArticleID changes later.
				if (this._article == null)
				{
					this._article = Host.Current.DboManager.GetArticleByID(this._articleID);
				}
				return this._article;
			}
		}

		public AccessoryTextBlock AccessoryTextBlock
		{
			get
			{
				if (this._accessoryTextBlock == null)
				{
					this._accessoryTextBlock = Host.Current.DboManager.GetAccessoryTextBlockByID(this._accessoryTextBlockID);
				}
				return this._accessoryTextBlock;
			}
		}

		public FootnoteTextBlock Footnote
		{
			get
			{
				if (this._footnote == null)
				{
					this._footnote = Host.Current.DboManager.GetFootnoteTextBlockByID(this._footnoteID);
				}
				return this._footnote;
			}
		}

		public int FootnoteIndex { get; set; }
		#endregion

		public object Clone()
		{
			Accessory acc = new Accessory();
			acc.CopyFrom(this);
			return acc;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			Accessory src = o as Accessory;
			if (src != null)
			{
				// The ID is copied along with the foreign keys, but the cached related objects are
				// not, so the copy fetches its own on first access.
				this._id = src.ID;
				this._articleID = src._articleID;
				this._accessoryTextBlockID = src._accessoryTextBlockID;
				this._footnoteID = src._footnoteID;
			}
		}

		#region IComparable Members

		/// <summary>
		/// Orders by the text blocks' OrderPosition and, on a tie, by ID difference. For example,
		/// positions 3 and 5 give -2, and equal positions with IDs 12 and 10 give 2. Both text
		/// blocks are fetched, which loads them if they are not yet cached.
		/// </summary>
		public int CompareTo(object obj)
		{
			Accessory other = obj as Accessory;
			AccessoryTextBlock tb1 = this.AccessoryTextBlock;
			AccessoryTextBlock tb2 = other.AccessoryTextBlock;

			if (tb1.OrderPosition == tb2.OrderPosition)
			{
				return this._id - other.ID;
			}
			else
			{
				return tb1.OrderPosition - tb2.OrderPosition;
			}
		}
		#endregion
	}
}
