/*
 * Maps one row of the InterfaceTypes table to an interface category with a shortcut, a
 * multilingual title, two multilingual unit labels, three visibility flags and an order position.
 * The constructor places a new instance after the highest stored order position and creates the
 * three language collections. Their entries then decide which Title, Unit1 and Unit2 columns Load
 * and Store touch. Store(row) and Load are the column mapping, and Store() runs that mapping
 * through an updater round trip keyed by ID. Display properties read the default language, and
 * sorting follows OrderPosition and then Shortcut.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class InterfaceType : Caldedex.Vap.Runtime.DAL.Base.DboBase, System.ICloneable, System.IComparable
	{
		public string												Shortcut;
		public Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection		TitleMl;
		public Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection		Unit1Ml;
		public Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection		Unit2Ml;
		/// <summary>
		/// All three visibility flags start true, so a new type is visible everywhere until they
		/// are changed or loaded.
		/// </summary>
		public bool													IsVisibleInternet				= true;
		public bool													IsVisiblePrintedCatalogue	= true;
		public bool													IsVisibleVap	= true;

		public InterfaceType(Caldedex.Vap.Runtime.BLL.Base.AppHost.IVapHost appHost) : base(appHost)
		{
			// Takes the current highest OrderPosition in InterfaceTypes and adds one, so a new
			// type sorts last: with a highest value of 7 it gets 8. Load later overwrites this for
			// stored rows.
			OrderPosition = appHost.DboManager.GetHighestOrderPosition(TableName)+1;
			// The collections are created in the current user's language. Their entries decide
			// which language columns Load and Store read and write.
			TitleMl = new Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			Unit1Ml = new Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			Unit2Ml = new Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		#region Accessors
		/// <summary>
		/// Exposes the same value as ID.
		/// </summary>
		public int ItemID
		{
			get
			{
				return ID;
			}
		}
		#endregion

		public override void Delete()
		{
			// Returns without a query when IsEmpty is true.
			if (IsEmpty)
				return;

			AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [InterfaceTypes] WHERE [ID]=@ID",
				AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
		}

		public override void Store()
		{
			using (Zeta.EnterpriseLibrary.Data.Base.IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open ("SELECT * FROM [InterfaceTypes] WHERE ID=@ID",AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				System.Data.DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				// _id is passed by ref so Update can assign the key of a newly added row.
				updater.Update(ref this._id, TableName);
			}
		}

		public override string ToString()
		{
			// Joins the shortcut and the default-language title, so shortcut "A" and title "Title"
			// give "A - Title".
			return this.Shortcut + " - " + this.Title;
		}

		#region Display-Properties
		public string Title
		{
			get { return this.TitleMl.GetString(AppHost.Settings.DefaultLanguage); }
		}
		public string Unit1
		{
			get { return this.Unit1Ml.GetString(AppHost.Settings.DefaultLanguage); }
		}
		public string Unit2
		{
			get { return this.Unit2Ml.GetString(AppHost.Settings.DefaultLanguage); }
		}

		/// <summary>
		/// Adds one letter per set flag, in the fixed order I, P, V. Internet and Vap alone give
		/// "IV", all three give "IPV", and none gives an empty string.
		/// </summary>
		public string VisibilityString
		{
			get
			{
				string result = "";

				if (IsVisibleInternet)
					result += "I";

				if (IsVisiblePrintedCatalogue)
					result += "P";

				if (IsVisibleVap)
					result += "V";

				return result;
			}
		}


		public int OrderPosition { get; set; }
		#endregion

		#region TableProps
		private static string TableName = "InterfaceTypes";
		#endregion

		public override void Load(System.Data.DataRow row)
		{
			base.Load (row);
			if (row == null) return;

			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out _id, row["ID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this.Shortcut, row["Shortcut"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this.IsVisibleInternet, row["IsVisibleInternet"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this.IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this.IsVisibleVap, row["IsVisibleVap"]);
			// OrderPosition is read with ReadFieldInteger, while the other fields use ReadField
			// overloads.
			OrderPosition = Zeta.EnterpriseLibrary.Data.DBHelper.ReadFieldInteger(row["OrderPosition"]);

			// Each loop reads only the languages present in its collection. For a suffix of "_de",
			// the columns are Title_de, Unit1_de and Unit2_de.
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.TitleMl)
			{
				string text;
				Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out text, row["Title"+langstr.DbFieldSuffix]);
				langstr.Text = text;
			}
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.Unit1Ml)
			{
				string text;
				Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out text, row["Unit1"+langstr.DbFieldSuffix]);
				langstr.Text = text;
			}
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.Unit2Ml)
			{
				string text;
				Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out text, row["Unit2"+langstr.DbFieldSuffix]);
				langstr.Text = text;
			}
		}

		protected override void Store(System.Data.DataRow row)
		{
			base.Store (row);
			if (row == null) return;

			// Mirrors Load column by column, except ID, which this method does not write.
			row["Shortcut"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this.Shortcut);
			row["OrderPosition"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(OrderPosition);
			row["IsVisibleInternet"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this.IsVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this.IsVisiblePrintedCatalogue);
			row["IsVisibleVap"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this.IsVisibleVap);

			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.TitleMl)
				row["Title"+langstr.DbFieldSuffix] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField( langstr.Text );
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.Unit1Ml)
				row["Unit1"+langstr.DbFieldSuffix] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField( langstr.Text );
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.Unit2Ml)
				row["Unit2"+langstr.DbFieldSuffix] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField( langstr.Text );
		}

		#region ICloneable Members

		public object Clone()
		{
			InterfaceType clone = new InterfaceType(this.AppHost);
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			InterfaceType o2 = o as InterfaceType;
			if (o2 != null)
			{
				this._id = o2.ID;
				this.Shortcut = o2.Shortcut;
				// Each collection is cloned, so the copy's texts can change without affecting the
				// source.
				this.TitleMl = o2.TitleMl.Clone() as Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection;
				this.Unit1Ml = o2.Unit1Ml.Clone() as Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection;
				this.Unit2Ml = o2.Unit2Ml.Clone() as Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection;
				this.OrderPosition = o2.OrderPosition;
				this.IsVisibleInternet = o2.IsVisibleInternet;
				this.IsVisiblePrintedCatalogue = o2.IsVisiblePrintedCatalogue;
				this.IsVisibleVap = o2.IsVisibleVap;
			}
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			// obj must be a non-null InterfaceType, or the member access throws. Positions 2 and 5
			// give a negative result, so position 2 sorts first. On equal positions the order
			// falls back to Shortcut, which must then be non-null on this instance.
			InterfaceType thisObj = obj as Caldedex.Vap.Runtime.DAL.Objects.Misc.InterfaceType;
			if (this.OrderPosition == thisObj.OrderPosition) 
				return this.Shortcut.CompareTo(thisObj.Shortcut);
			else
				return this.OrderPosition.CompareTo(thisObj.OrderPosition);
		}

		#endregion
	}
}
