/*
 * Persists an interface type in the InterfaceTypes table: a shortcut, a multilingual title, two
 * multilingual unit texts, an order position and three visibility flags. Load copies each column
 * into the public fields and Store(row) writes them back. Each language collection maps to columns
 * named by a prefix ("Title", "Unit1", "Unit2") plus the language suffix. The parameterless Store
 * opens the row by ID, fills it with Store(row) and saves it through the updater, while Delete
 * removes the row by ID. Instances sort by OrderPosition and then by Shortcut, and they can be
 * duplicated through Clone and CopyFrom.
 */
using System;
using System.Data;
using Caldedex.Runtime;
using Caldedex.Runtime.Json;
using Caldedex.Runtime.Model;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Runtime.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Runtime.DataLayer.Misc
{
	public class InterfaceType : DboBase, ICloneable, IComparable
	{
		#region	Constructors

		public InterfaceType()
		{
		}

		#endregion	//	Constructors

		#region Overridden Methods

		public override void Delete()
		{
			if (IsEmpty)
			{
				return;
			}

			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				"DELETE FROM [InterfaceTypes] WHERE [ID]=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter("@ID", ID)));
		}

		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [InterfaceTypes] WHERE ID=@ID",
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter("@ID", ID)));

				DataRow row = updater.CheckGetOrAddNewRow();

				Store(row);

				updater.Update(ref _id, TableName);
			}
		}

		public override string ToString()
		{
			// Combines the shortcut and the localized title; for example, Shortcut "X1" and Title
			// "Port" give "X1 - Port".
			return String.Format("{0} - {1}", Shortcut, Title);
		}

		#endregion

		#region	Properties

		public string Title
		{
			// The title is whatever TitleMl's GetString returns, so it follows that collection's
			// choice of language.
			get { return TitleMl.GetString(); }
		}

		/// <summary>
		/// Gets the item ID.
		/// </summary>
		/// <value>
		/// The item ID.
		/// </value>
		public int ItemID
		{
			get { return ID; }
		}

		/// <summary>
		/// Gets the letters of the channels the interface type is visible in.
		/// </summary>
		/// <value>
		/// "I" for internet, "P" for printed catalogue, "V" for Vap.
		/// </value>
		public string VisibilityString
		{
			get
			{
				// Letters are appended in the fixed order I, P, V. For example, visible on the
				// internet and in Vap but not in print gives "IV", and with all three flags false
				// the result is an empty string.
				string s = "";
				if (IsVisibleInternet) s += "I";
				if (IsVisiblePrintedCatalogue) s += "P";
				if (IsVisibleVap) s += "V";
				return s;
			}
		}

		public string Unit1
		{
			get { return Unit1Ml.GetString(); }
		}

		public string Unit2
		{
			get { return Unit2Ml.GetString(); }
		}

		private static string TableName
		{
			get { return "InterfaceTypes"; }
		}

		#endregion	//	Properties
        /// <summary>
        /// Shortcut is null until it is set or loaded; ToString uses it, and CompareTo uses it as
        /// the second sort key.
        /// </summary>
        public string Shortcut;
		public LanguageStringCollection TitleMl = new LanguageStringCollection(true);

		public LanguageStringCollection Unit1Ml = new LanguageStringCollection(true);
		public LanguageStringCollection Unit2Ml = new LanguageStringCollection(true);
		/// <summary>
		/// Every construction asks the DboManager for the highest stored position and adds one, so
		/// a new type lands after the existing ones. For example, a highest position of 7 gives 8.
		/// Load and CopyFrom later overwrite this value.
		/// </summary>
		public int OrderPosition = AppHost.Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;

		/// <summary>
		/// A new type starts out visible in all three channels.
		/// </summary>
		public bool IsVisibleInternet = true;
		public bool IsVisiblePrintedCatalogue = true;
		public bool IsVisibleVap = true;
		#region	Overrides

		public override void Load(DataRow row)
		{
			base.Load(row);
			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out _id, row["ID"]);

			DBHelper.ReadField(out Shortcut, row["Shortcut"]);
			// The stored position replaces the value computed when the object was constructed.
			DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out IsVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField(out IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField(out IsVisibleVap, row["IsVisibleVap"]);

			string s;

			// All three collections use the same loop shape; only the column prefix differs.
			foreach (LanguageString ls in TitleMl)
			{
				DBHelper.ReadField(out s, row["Title" + ls.DbFieldSuffix]);
				ls.Text = s;
			}
			
			foreach (LanguageString ls in Unit1Ml)
			{
				DBHelper.ReadField(out s, row["Unit1" + ls.DbFieldSuffix]);
				ls.Text = s;
			}
			
			foreach (LanguageString ls in Unit2Ml)
			{
				DBHelper.ReadField(out s, row["Unit2" + ls.DbFieldSuffix]);
				ls.Text = s;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
			{
				return;
			}

			// Column names and the prefix-plus-suffix scheme mirror Load, so a field added on one
			// side needs the same change on the other.
			row["Shortcut"] = DBHelper.WriteField(Shortcut);
			row["OrderPosition"] = DBHelper.WriteField(OrderPosition);
			row["IsVisibleInternet"] = DBHelper.WriteField(IsVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(IsVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(IsVisibleVap);

			foreach (LanguageString ls in TitleMl)
			{
				row["Title" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			}
			
			foreach (LanguageString ls in Unit1Ml)
			{
				row["Unit1" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			}
			
			foreach (LanguageString ls in Unit2Ml)
			{
				row["Unit2" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			}
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The new instance computes its own order position first, and CopyFrom then replaces
			// it with the source's position.
			InterfaceType result = new InterfaceType();
			result.CopyFrom(this);
			return result;
		}
		
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			InterfaceType it = o as InterfaceType;
			if (it != null)
			{
				_id = it.ID;
				Shortcut = it.Shortcut;
				// Each language collection is given the result of its Clone instead of the
				// source's reference.
				TitleMl = it.TitleMl.Clone() as LanguageStringCollection;
				Unit1Ml = it.Unit1Ml.Clone() as LanguageStringCollection;
				Unit2Ml = it.Unit2Ml.Clone() as LanguageStringCollection;
				OrderPosition = it.OrderPosition;
				IsVisibleInternet = it.IsVisibleInternet;
				IsVisiblePrintedCatalogue = it.IsVisiblePrintedCatalogue;
				IsVisibleVap = it.IsVisibleVap;
			}
		}

		#endregion

		#region IComparable Members

		public int CompareTo(Object obj)
		{
			InterfaceType other = obj as InterfaceType;

			// When two types share a position, the culture-sensitive string comparison of their
			// shortcuts decides; for example, two types at position 3 with shortcuts "B" and "A"
			// put "A" first.
			if (OrderPosition == other.OrderPosition)
			{
				return Shortcut.CompareTo(other.Shortcut);
			}
			
			return OrderPosition.CompareTo(other.OrderPosition);
		}

		#endregion
	}
}
