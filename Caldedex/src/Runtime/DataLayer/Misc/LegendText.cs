/*
 * Holds one row of the LegendText table: a shortcut, an order position and a per-language text
 * collection. The Value<suffix> columns are read and written in loops over ValueMl. Each new
 * instance asks DboManager for the current highest OrderPosition, so even Clone and the lookup
 * methods make that database call before Load overwrites the value. CompareTo sorts by
 * OrderPosition, then by Shortcut.
 */
using System;
using System.Data;
using Caldedex.Runtime.Data;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Runtime.DataLayer.Misc
{
	public class LegendText
		: DboBase, ICloneable, IComparable
	{
		public string Shortcut;
		public LanguageStringCollection ValueMl = new LanguageStringCollection(true);
		/// <summary>
		/// The initializer runs on every construction. Two instances created before either is
		/// stored get the same position.
		/// </summary>
		public int OrderPosition = Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;

		#region Methods
		public void LoadByShortcutAndTitleDeIntelli(string shortcut, string title)
		{
			// Single quotes in the shortcut are doubled, and null becomes an empty string. The
			// first row whose Title_de equals title, ignoring case, is loaded. If no row matches,
			// the object is left unchanged.
			DataTable tbl = Host.Current.DataQuerier.ExecuteTable(string.Format("SELECT * FROM [{0}] WHERE [Shortcut]='{1}'", TableName, (shortcut ?? string.Empty).Replace("'", "''")));
			foreach (DataRow row in tbl.Rows)
			{
				string title_de = Convert.ToString(row["Title_de"]);
				if (string.Equals(title, title_de, StringComparison.OrdinalIgnoreCase))
				{
					this.Load(row);
					return;
				}
			}
		}

		public override void Delete()
		{
			if (!this.IsEmpty)
				Host.Current.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, this.ID));
		}

		public override void Store()
		{
			using (var upd = Host.Current.DataQuerier.CreateUpdater())
			{
				upd.Open("SELECT * FROM [LegendText] WHERE ID=@ID", Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = upd.CheckGetOrAddNewRow();
				Store(row);
				upd.Update(ref _id, TableName);
			}
		}

		public override string ToString()
		{
			return string.Format("{0} - {1}", this.Shortcut, this.Text);
		}
		#endregion

		#region Static Member
		private static string TableName
		{
			get
			{
				return "LegendText";
			}
		}
		#endregion

		public string Text
		{
			get
			{
				return ValueMl.GetString();
			}
		}

		#region Datenbank DBO Overrides

		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out this.Shortcut, row["Shortcut"]);
			DBHelper.ReadField(out this.OrderPosition, row["OrderPosition"]);

			string s;
			// Each language entry maps to the column "Value" plus its DbFieldSuffix. The table
			// needs one such column per language in the collection.
			foreach (LanguageString ls in this.ValueMl)
			{
				DBHelper.ReadField(out s, row["Value" + ls.DbFieldSuffix]);
				ls.Text = s;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
				return;

			row["Shortcut"] = DBHelper.WriteField(this.Shortcut);
			row["OrderPosition"] = DBHelper.WriteField(this.OrderPosition);
			foreach (var v in this.ValueMl)
			{
				row["Value" + v.DbFieldSuffix] = DBHelper.WriteField(v.Text);
			}
		}
		#endregion

		#region ICloneable Member

		public object Clone()
		{
			var clone = new LegendText();
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			var lt = o as LegendText;
			if (lt != null)
			{
				_id = lt.ID;
				this.Shortcut = lt.Shortcut;
				// The source's collection is cloned rather than shared by reference.
				this.ValueMl = lt.ValueMl.Clone() as LanguageStringCollection;
				this.OrderPosition = lt.OrderPosition;
			}
		}
		#endregion

		#region IComparable Member

		public int CompareTo(object obj)
		{
			var lt = obj as LegendText;

			// Equal positions fall back to an ordinal string comparison of Shortcut.
			if (this.OrderPosition == lt.OrderPosition)
			{
				return this.Shortcut.CompareTo(lt.Shortcut);
			}

			return this.OrderPosition.CompareTo(lt.OrderPosition);
		}
		#endregion
	}
}
