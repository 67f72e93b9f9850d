/*
 * Maps one row of the ShipmentVolumeTextBlocks table to an object that holds a multilingual text,
 * a sort position and three visibility flags. Load copies the row's columns into the fields, and
 * the protected Store(DataRow) writes the same columns back. The public Store opens an updater on
 * the row with the current ID, fills it and updates it, passing _id by reference. Clone builds a
 * fresh instance and copies every field through CopyFrom, and CompareTo sorts by OrderPosition,
 * then by default-language text.
 */
using System;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class ShipmentVolumeTextBlock : DboBase, ICloneable, IComparable
	{
		public int OrderPosition;
		public LanguageStringCollection TextML;

		public bool IsVisibleInternet = true, IsVisiblePrintedCatalogue = true, IsVisibleVap = true;

		public ShipmentVolumeTextBlock(IVapHost appHost) : base(appHost)
		{
			// A new block goes after every existing one: if the highest position in the table is
			// 7, this block gets 8.
			OrderPosition=appHost.DboManager.GetHighestOrderPosition(TableName) + 1;
			TextML = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		/// <summary>
		/// Stores the current object to the DB.
		/// </summary>
		public override void Store()
		{
			using (var updater=AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [ShipmentVolumeTextBlocks] WHERE [ID]=@ID", 
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));

				// The row comes from the query or is newly added, so the same Store path serves
				// objects with and without a stored row.
				var row=updater.CheckGetOrAddNewRow();
				Store(row);
				// _id is passed by reference so the updater can set the ID of a newly added row on
				// this object.
				updater.Update(ref _id, TableName);
			}
		}

		/// <summary>
		/// Deletes the current ShipmentVolumeTextBlock object from the DB and clears it (making it empty).
		/// </summary>
		public override void Delete()
		{
			// An empty object sends no query to the database.
			if (!IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [ShipmentVolumeTextBlocks] WHERE [ID]=@ID",
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));
			}
		}

		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// Text of the default language.
		/// </summary>
		public string Text
		{
			get { return TextML.GetString(AppHost.Settings.DefaultLanguage); }
		}

		/// <summary>
		/// Returns a string consisting of possibly multiple characters indicating at
		/// what media (internet, print, VAP) this text block is valid (in no particular order).
		/// </summary>
		public string VisibilityString
		{
			// The letters always come in the order I, P, V. All three flags set gives "IPV", print
			// and VAP only gives "PV", and no flags gives an empty string.
			get
			{
				string s = "";
				if (IsVisibleInternet)
					s += "I";
				if (IsVisiblePrintedCatalogue)
					s += "P";
				if (IsVisibleVap)
					s += "V";
				return s;
			}
		}

		public override void Load(DataRow row)
		{
			base.Load(row);
			// base.Load still runs for a null row; after that the fields keep their current
			// values.
			if (row == null)
				return;
			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out IsVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField(out IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField(out IsVisibleVap, row["IsVisibleVap"]);

			foreach (LanguageString lang in TextML)
			{
				string v;
				// Each column name is "Text" plus the language's suffix, so the row needs one such
				// column for each language in TextML.
				DBHelper.ReadField(out v, row["Text" + lang.DbFieldSuffix]);
				lang.Text = v;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;

			row["OrderPosition"] = DBHelper.WriteField(OrderPosition);
			row["IsVisibleInternet"] = DBHelper.WriteField(IsVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(IsVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(IsVisibleVap);
			foreach (LanguageString lang in TextML)
				row["Text" + lang.DbFieldSuffix] = DBHelper.WriteField(lang.Text);
		}

		private static string TableName { get { return "ShipmentVolumeTextBlocks"; } }

		public object Clone()
		{
			ShipmentVolumeTextBlock clone = new ShipmentVolumeTextBlock(AppHost);
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			// When the source is not a ShipmentVolumeTextBlock, only the base copy happens and
			// these fields stay unchanged.
			ShipmentVolumeTextBlock other = (o as ShipmentVolumeTextBlock);
			if (other != null)
			{
				_id = other.ID;
				OrderPosition = other.OrderPosition;
				// TextML is cloned rather than assigned, so the copy gets its own collection
				// object, unlike the plain value fields.
				TextML = other.TextML.Clone() as LanguageStringCollection;
				IsVisibleInternet = other.IsVisibleInternet;
				IsVisiblePrintedCatalogue = other.IsVisiblePrintedCatalogue;
				IsVisibleVap = other.IsVisibleVap;
			}
		}

		public int CompareTo(object obj)
		{
			ShipmentVolumeTextBlock svtb = obj as ShipmentVolumeTextBlock;
			// The argument must be a ShipmentVolumeTextBlock. Two blocks at position 3 fall back
			// to alphabetical order of their default-language text.
			if (OrderPosition == svtb.OrderPosition)
				return Text.CompareTo(svtb.Text);
			return OrderPosition.CompareTo(svtb.OrderPosition);
		}
	}
}
