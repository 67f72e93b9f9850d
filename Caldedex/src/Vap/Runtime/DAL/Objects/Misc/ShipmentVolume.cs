/*
 * Maps one row of the ShipmentVolumes table, linking an article to a shipment volume text block
 * and an optional footnote by their IDs. Load and Store(row) map the three ID columns, Store()
 * writes them through an updater keyed by ID, and Delete removes the row. The text block, article
 * and footnote are looked up through DboManager on first access and cached, and CompareTo relies
 * on the text block's order position. A static helper copies the shipment volumes of one article
 * to another through a stored procedure.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class ShipmentVolume : Caldedex.Vap.Runtime.DAL.Base.DboBase, System.IComparable
	{
		public int													ArticleID;
		public int													ShipmentVolumeTextBlockID;
		public int													FootnoteID;

		// BackingWeakTypes
		private FootnoteTextBlock										_footnote;
		private ShipmentVolumeTextBlock									_shipmentVolumeTextBlock;
		private Caldedex.Vap.Runtime.DAL.Objects.Article.Article										_article;

		public ShipmentVolume(Caldedex.Vap.Runtime.BLL.Base.AppHost.IVapHost appHost) : base(appHost)
		{
		}

		public static void CopyFromArticleToArticle(Caldedex.Vap.Runtime.DAL.Objects.Article.Article from, Caldedex.Vap.Runtime.DAL.Objects.Article.Article to, IVapDataQuerier dataQuerier)
		{
			// Does nothing when either article is null or both have the same ID, so an article is
			// never copied onto itself.
			if (from == null || to == null || from.ID == to.ID)
				return;

			// Both integer IDs are formatted into the statement text, and the stored procedure
			// does the copying.
			dataQuerier.ExecuteNonQuery(string.Format(@"EXECUTE [CopyShipmentVolumesFromArticleToArticle] 
					@FromArticleID={0}, 
					@ToArticleID={1}", from.ID, to.ID));
		}

		public override void Delete()
		{
			if (IsEmpty)
				return;

			AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
		}

		public override void Store()
		{
			using (Zeta.EnterpriseLibrary.Data.Base.IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open ("SELECT * FROM [ShipmentVolumes] WHERE ID=@ID",AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				System.Data.DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				// _id is passed by ref so Update can assign the key of a newly added row.
				updater.Update(ref this._id, TableName);
			}
		}

		#region TableProps
		private static string TableName = "ShipmentVolumes";
		#endregion

		#region Weaktypes
		/// <summary>
		/// Each reference is fetched once and kept. Assigning the public ID field afterwards does
		/// not clear the cached object.
		/// </summary>
		public Caldedex.Vap.Runtime.DAL.Objects.Article.Article Article
		{
			get
			{
				if (_article == null)
				{
					_article = AppHost.DboManager.GetArticleByID(this.ArticleID);
				}

				return _article;
			}
		}
		public ShipmentVolumeTextBlock ShipmentVolumeTextBlock
		{
			get
			{
				if (_shipmentVolumeTextBlock == null)
				{
					_shipmentVolumeTextBlock = AppHost.DboManager.GetShipmentVolumeTextBlockByID(this.ShipmentVolumeTextBlockID);
				}

				return _shipmentVolumeTextBlock;
			}
		}
		public FootnoteTextBlock Footnote
		{
			get
			{
				if (_footnote == null)
				{
					_footnote = AppHost.DboManager.GetFootnoteTextBlockByID(this.FootnoteID);
				}

				return _footnote;
			}
		}
		#endregion

		#region Accessors
		public int FootnoteIndex
		{
			// Reads Index from the footnote block, which its Load does not set. Footnote must
			// resolve to a non-null block.
			get { return Footnote.Index; }
		}

		public bool HasFootnote
		{
			// A FootnoteID of 0 or below means there is no footnote.
			get { return FootnoteID > 0; }
		}
		#endregion

		public override void Load(System.Data.DataRow row)
		{
			base.Load (row);
			if (row == null) return;

			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._id, row["ID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out ArticleID, row["ArticleID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out ShipmentVolumeTextBlockID, row["ShipmentVolumeTextBlockID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out FootnoteID, row["FootnoteID"]);
		}

		protected override void Store(System.Data.DataRow row)
		{
			base.Store (row);
			if (row == null) return;

			row["ArticleID"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(ArticleID);
			row["ShipmentVolumeTextBlockID"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(ShipmentVolumeTextBlockID);
			row["FootnoteID"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(FootnoteID);
		}

		#region ICloneable Members

		public object Clone()
		{
			ShipmentVolume clone = new ShipmentVolume(this.AppHost);
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			var o2 = o as ShipmentVolume;
			if (o2 != null)
			{
				// Copies the ID and the three reference IDs but not the cached objects, so the
				// copy looks them up again on first use.
				this._id = o2.ID;
				this.ArticleID = o2.ArticleID;
				this.ShipmentVolumeTextBlockID = o2.ShipmentVolumeTextBlockID;
				this.FootnoteID = o2.FootnoteID;
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// obj must be a non-null ShipmentVolume, and both text blocks must resolve. Positions 1
		/// and 4 give -3. On a tie, the lower ID sorts first.
		/// </summary>
		public int CompareTo(object obj)
		{
			var thisObj = obj as ShipmentVolume;

			ShipmentVolumeTextBlock thisItem = this.ShipmentVolumeTextBlock;
			ShipmentVolumeTextBlock thatItem = thisObj.ShipmentVolumeTextBlock;

			if (thisItem.OrderPosition == thatItem.OrderPosition)
				return _id - thisObj.ID;
			else
				return thisItem.OrderPosition - thatItem.OrderPosition;
		}

		#endregion
	}
}
