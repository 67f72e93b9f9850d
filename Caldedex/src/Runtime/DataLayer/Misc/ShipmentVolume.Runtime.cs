/*
 * Links an article to a shipment volume text block and a footnote by their IDs, stored as one row
 * of the ShipmentVolumes table. Load and Store move only the ID fields. The Article,
 * ShipmentVolumeTextBlock and Footnote properties resolve those IDs through the DboManager on
 * first access and cache the result. Instances sort by the text block's OrderPosition and then by
 * their own ID. CopyFromArticleToArticle copies one article's shipment volumes to another by
 * running a stored procedure.
 */
using System;
using System.Data;
using System.Linq;
using Caldedex.Runtime;
using Caldedex.Runtime.Json;
using Caldedex.Runtime.Model;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Resources;

namespace Caldedex.Runtime.DataLayer.Misc
{
	public class ShipmentVolume : DboBase, IComparable
	{
		#region	Variables

		/// <summary>
		/// These IDs feed the lazy properties below; changing an ID after its property has been
		/// read does not refresh the cached object.
		/// </summary>
		public int ArticleID;
		public int ShipmentVolumeTextBlockID;
		public int FootnoteID;

		private FootnoteTextBlock _footnote;
		private ShipmentVolumeTextBlock _shipmentVolumeTextBlock;
		private Article.Article _article;

		#endregion	//	Variables

		#region Public Methods

		public static void CopyFromArticleToArticle(
			Article.Article	from,
			Article.Article	to)
        {
            // A null article, or copying an article onto itself, does nothing.
            if (from == null || to == null || from.ID == to.ID)
            {
                return;
            }

			// Both IDs are integers and are formatted directly into the statement text.
			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				string.Format(@"EXECUTE [CopyShipmentVolumesFromArticleToArticle] 
					@FromArticleID={0}, 
					@ToArticleID={1}", from.ID, to.ID));
		}

		public override void Delete()
		{
			// An empty object has no row, so nothing is deleted.
			if (IsEmpty)
			{
				return;
			}

			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
		}

		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [ShipmentVolumes] WHERE ID=@ID",
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter("@ID", ID)));

				DataRow row = updater.CheckGetOrAddNewRow();

				Store(row);

				updater.Update(ref _id, TableName);
			}
		}

		#endregion	//	Methods

		#region Properties

		private static string TableName
		{
			get { return "ShipmentVolumes"; }
		}

		/// <summary>
		/// Gets the article the ShipmentVolume belongs to.
		/// </summary>
		/// <value>
		/// The article.
		/// </value>
		public Article.Article Article
		{
			get
			{
				// The lookup runs once and its result is kept; if it returns null, the next access
				// tries again.
				if (_article == null)
				{
					_article = AppHost.Host.Current.DboManager.GetArticleByID(ArticleID);
				}

				return _article;
			}
		}

		/// <summary>
		/// Gets the shipment volume text block to get the text from.
		/// </summary>
		/// <value>
		/// The shipment volume text block.
		/// </value>
		public ShipmentVolumeTextBlock ShipmentVolumeTextBlock
		{
			get
			{
				if (_shipmentVolumeTextBlock == null)
				{
					_shipmentVolumeTextBlock = AppHost.Host.Current.DboManager.GetShipmentVolumeTextBlockByID(ShipmentVolumeTextBlockID);
				}
				return _shipmentVolumeTextBlock;
			}
		}

		/// <summary>
		/// Gets the footnote text block.
		/// </summary>
		/// <value>
		/// The footnote.
		/// </value>
		public FootnoteTextBlock Footnote
		{
			get
			{
				if (_footnote == null)
				{
					_footnote = AppHost.Host.Current.DboManager.GetFootnoteTextBlockByID(FootnoteID);
				}
				return _footnote;
			}
		}

		/// <summary>
		/// Gets or sets the index for dynamically built footnotes.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public int FootnoteIndex { get; set; }

		#endregion	//	Properties
		#region	Overrides

		public override void Load(DataRow row)
		{
			base.Load(row);
			if (row == null)
			{
				return;
			}

			// Only the IDs are read; the linked objects are fetched later by the properties.
			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out ArticleID, row["ArticleID"]);
			DBHelper.ReadField(out ShipmentVolumeTextBlockID, row["ShipmentVolumeTextBlockID"]);
			DBHelper.ReadField(out FootnoteID, row["FootnoteID"]);
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
			{
				return;
			}

			// Only the IDs are written, so changes made to the cached linked objects are not saved
			// here.
			row["ArticleID"] = DBHelper.WriteField(ArticleID);
			row["ShipmentVolumeTextBlockID"] = DBHelper.WriteField(ShipmentVolumeTextBlockID);
			row["FootnoteID"] = DBHelper.WriteField(FootnoteID);
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The clone receives the ID and the three link IDs through CopyFrom; cached objects
			// and FootnoteIndex are not copied, so the clone looks them up again on first access.
			ShipmentVolume result = new ShipmentVolume();
			result.CopyFrom(this);
			return result;
		}
		
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			ShipmentVolume sv = o as ShipmentVolume;
			if (sv != null)
			{
				_id = sv.ID;
				ArticleID = sv.ArticleID;
				ShipmentVolumeTextBlockID = sv.ShipmentVolumeTextBlockID;
				FootnoteID = sv.FootnoteID;
			}
		}

		#endregion

		#region IComparable Members

		public int CompareTo(Object obj)
		{
			ShipmentVolume other = obj as ShipmentVolume;

			ShipmentVolumeTextBlock t1 = ShipmentVolumeTextBlock;
			ShipmentVolumeTextBlock t2 = other.ShipmentVolumeTextBlock;

			// Both text blocks are resolved through the lazy property. Equal positions order by ID
			// difference; for example, IDs 10 and 4 give 6, which puts the first after the second.
			if (t1.OrderPosition == t2.OrderPosition)
			{
				return _id - other.ID;
			}
			
			// The sign of the difference sets the order; for example, positions 2 and 5 give -3,
			// so the first sorts earlier.
			return t1.OrderPosition - t2.OrderPosition;
		}

		#endregion
	}
}
