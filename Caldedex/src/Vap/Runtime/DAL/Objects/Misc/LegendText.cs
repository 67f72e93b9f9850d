/*
 * Maps one row of the LegendText table to a legend entry with a shortcut, a multilingual value
 * text and an order position. The constructor places a new entry after the highest stored order
 * position and creates the value collection. Its languages decide which Value columns Load and
 * Store touch. Besides Load, Store and Delete by ID, an entry can be found by its shortcut plus
 * its German title. Entries sort by OrderPosition and then by Shortcut.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class LegendText : Caldedex.Vap.Runtime.DAL.Base.DboBase, System.ICloneable, System.IComparable
	{
		public string												Shortcut;
		public Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection		ValueMl;
		public int													OrderPosition;

		public LegendText(Caldedex.Vap.Runtime.BLL.Base.AppHost.IVapHost appHost) : base(appHost)
		{
			// Takes the highest stored position plus one, so 4 becomes 5 and a new entry sorts
			// last. Load overwrites this for stored rows.
			OrderPosition = appHost.DboManager.GetHighestOrderPosition(TableName)+1;
			ValueMl = new Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		public void LoadByShortcutAndTitleDeIntelli(string shortcut, string title)
		{
			// A null shortcut is queried as an empty string, and each single quote is doubled so
			// the value stays inside the SQL literal: a'b becomes a''b.
			System.Data.DataTable table = AppHost.DataQuerier.ExecuteTable("SELECT * FROM ["+TableName+"] WHERE [Shortcut]='"+(shortcut ?? string.Empty).Replace("'", "''")+"'");
			foreach (System.Data.DataRow row in table.Rows)
			{
				string rowTitle = System.Convert.ToString(row["Title_de"]);
				// Loads the first row whose Title_de matches, ignoring case with an ordinal
				// comparison. With no match, the object is left unchanged.
				if (System.String.Equals(title, rowTitle, System.StringComparison.OrdinalIgnoreCase))
				{
					Load(row);
					return;
				}
			}
		}
		
		public override void Delete()
		{
			if (IsEmpty)
				return;

			// Returns early when IsEmpty is true; otherwise the integer ID is formatted into the
			// statement.
			AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
		}

		public override void Store()
		{
			using (Zeta.EnterpriseLibrary.Data.Base.IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open ("SELECT * FROM [LegendText] WHERE ID=@ID",AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				System.Data.DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				// _id is passed by ref so Update can assign the key of a newly added row.
				updater.Update(ref this._id, TableName);
			}
		}

		public override string ToString()
		{
			return this.Shortcut + " - " + this.Text;
		}

		#region Display-Properties
		public string Text
		{
			get { return this.ValueMl.GetString(AppHost.Settings.DefaultLanguage); }
		}
		#endregion

		#region TableProps
		private static string TableName = "LegendText";
		#endregion

		public override void Load(System.Data.DataRow row)
		{
			base.Load (row);
			if (row == null) return;

			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out _id, row["ID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this.Shortcut, row["Shortcut"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this.OrderPosition, row["OrderPosition"]);

			// Only languages in ValueMl are read. For a suffix of "_de", the column read is
			// Value_de.
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.ValueMl)
			{
				string text;
				Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out text, row["Value"+langstr.DbFieldSuffix]);
				langstr.Text = text;
			}
		}

		protected override void Store(System.Data.DataRow row)
		{
			base.Store (row);
			if (row == null) return;

			row["Shortcut"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this.Shortcut);
			row["OrderPosition"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(OrderPosition);

			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in this.ValueMl)
				row["Value"+langstr.DbFieldSuffix] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField( langstr.Text );
		}

		#region ICloneable Members

		public object Clone()
		{
			LegendText clone = new LegendText(this.AppHost);
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			LegendText o2 = o as LegendText;
			if (o2 != null)
			{
				this._id = o2.ID;
				this.Shortcut = o2.Shortcut;
				// The collection is cloned, so the copy's texts are independent of the source.
				this.ValueMl = o2.ValueMl.Clone() as Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection;
				this.OrderPosition = o2.OrderPosition;
			}
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			// obj must be a non-null LegendText, and Shortcut must be non-null on this instance
			// when positions tie. Position 1 sorts before position 3.
			LegendText thisObj = obj as LegendText;
			if (this.OrderPosition == thisObj.OrderPosition) 
				return this.Shortcut.CompareTo(thisObj.Shortcut);
			else
				return this.OrderPosition.CompareTo(thisObj.OrderPosition);
		}

		#endregion
	}
}
