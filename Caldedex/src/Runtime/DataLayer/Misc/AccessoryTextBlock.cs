/*
 * Holds one database-backed text block from the AccessoryTextBlocks table: multi-language text, an
 * order position and three visibility switches. Rows become instances through Load, called by the
 * static list property or by LoadByTextDeIntelli. Store writes an instance back through an updater
 * opened on the row with its ID, and Delete removes that row. All database access goes through
 * Host.Current, so the host must be set up before any instance is constructed, because even the
 * field initializer queries it. CompareTo sorts by order position, then by text.
 */
using System;
using System.Collections;
using System.Data;

using Caldedex.Runtime.Data;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Runtime.DataLayer.Misc
{
	[System.Diagnostics.DebuggerDisplay("ID = {ID}, text = {Text}")]
	public class AccessoryTextBlock : Vap.Runtime.Base.DataLayer.DboBase, ICloneable, IComparable
	{
		#region Serialized members

		/// <summary>
		/// Puts a new block after the highest existing order position, so a highest value of 7
		/// gives 8. This query runs on every construction, including ones followed by Load, which
		/// then overwrites the value.
		/// </summary>
		private int _orderPosition = Vap.Runtime.Base.AppHost.Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;
		/// <summary>
		/// Load and Store iterate this collection, so each language entry maps to a column named
		/// "Text" plus that entry's suffix.
		/// </summary>
		private LanguageStringCollection _textMl = new LanguageStringCollection(true);
		private bool _isVisibleInternet = true;
		private bool _isVisiblePrintedCatalogue = true;
		private bool _isVisibleVap = true;

		#endregion

		#region Constructor

		public AccessoryTextBlock()
			: base()
		{}

		#endregion

		#region Static members

		/// <summary>
		/// Rows come back sorted by OrderPosition, and instances the base reports as empty after
		/// loading are dropped. Returns null, never an empty array, when the table is null or no
		/// instance survives.
		/// </summary>
		public static AccessoryTextBlock[] AccessoryTextBlocks
		{
			get
			{
				DataTable tbl = Vap.Runtime.Base.AppHost.Host.Current.DataQuerier.ExecuteTable(String.Format("SELECT * FROM [{0}] ORDER BY [OrderPosition]",
													    TableName));
				if (tbl == null)
					return null;

				ArrayList atbs = new ArrayList(tbl.Rows.Count);
				AccessoryTextBlock atb;
				foreach (DataRow row in tbl.Rows)
				{
					atb = new AccessoryTextBlock();
					atb.Load(row);
					if (!atb.IsEmpty)
						atbs.Add(atb);
				}
				if (atbs.Count == 0)
					return null;

				return (AccessoryTextBlock[]) atbs.ToArray(typeof(AccessoryTextBlock));
			}
		}

		/// <summary>
		/// Loads the accessory's text de intelli.
		/// </summary>
		/// <param name="text">The text.</param>
		public void LoadByTextDeIntelli(string text)
		{
			// Scans every row and compares Text_de with the argument using ordinal,
			// case-insensitive matching. Only the first match in OrderPosition order is loaded.
			// With no match the instance is left unchanged.
			DataTable tbl = Vap.Runtime.Base.AppHost.Host.Current.DataQuerier.ExecuteTable(String.Format("SELECT * FROM [{0}] ORDER BY [OrderPosition]",
				                                TableName));

			foreach (DataRow row in tbl.Rows)
			{
				var txt_de = Convert.ToString(row["Text_de"]);
				if (string.Equals(text, txt_de, StringComparison.OrdinalIgnoreCase))
				{
					Load(row);
					break;
				}
			}
		}

		#endregion

		#region Base overrides

		public override void Store()
		{
			IAdoNetQuerier querier = Vap.Runtime.Base.AppHost.Host.Current.DataQuerier;
			using (IAdoNetUpdater updater = querier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [AccessoryTextBlocks] WHERE ID=@ID",
							 querier.CreateParameterCollection(
								 querier.CreateParameter("@ID", ID)));

				DataRow row = updater.CheckGetOrAddNewRow();

				Store(row);
				// _id is passed by reference so the updater can write the row's ID back into this
				// instance after saving.
				updater.Update(ref _id, TableName);
			}
		}

		public override void Delete()
		{
			// An empty instance issues no DELETE at all.
			if (!IsEmpty)
				Vap.Runtime.Base.AppHost.Host.Current.DataQuerier.ExecuteNonQuery(String.Format("DELETE FROM [{0}] WHERE [ID]={1}",
														  TableName, ID));
		}

		public override string ToString()
		{
			return this.Text;
		}

		#endregion

		#region Non-serialized members

		public string Text
		{
			get { return this._textMl.GetString(); }
		}

		/// <summary>
		/// Appends one letter per enabled channel, always in the order I, P, V. Internet and Vap on
		/// gives "IV", and all off gives an empty string.
		/// </summary>
		public string VisibilityString
		{
			get
			{
				var str = string.Empty;
				if (_isVisibleInternet)
					str += "I";
				if (_isVisiblePrintedCatalogue)
					str += "P";
				if (_isVisibleVap)
					str += "V";
				return str;
			}
		}

		public override void Load(DataRow row)
		{
			base.Load(row);
			// base.Load has already run with the row. A null row then leaves every field here
			// unchanged.
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out this._orderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out this._isVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField(out this._isVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField(out this._isVisibleVap, row["IsVisibleVap"]);
			foreach (LanguageString ls in this._textMl)
			{
				string txt;
				DBHelper.ReadField(out txt, row["Text" + ls.DbFieldSuffix]);
				ls.Text = txt;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;

			// ID is not written here; it comes back from the updater in Store.
			row["OrderPosition"] = DBHelper.WriteField(this._orderPosition);
			row["IsVisibleInternet"] = DBHelper.WriteField(_isVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(_isVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(_isVisibleVap);
			foreach (LanguageString ls in this._textMl)
				row["Text" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
		}

		private static string TableName
		{
			get { return "AccessoryTextBlocks"; }
		}

		/// <summary>
		/// Gets or sets the order position.
		/// </summary>
		/// <value>The order position.</value>
		public int OrderPosition
		{
			get { return this._orderPosition; }
			set { this._orderPosition = value; }
		}

		/// <summary>
		/// Gets or sets the text (multi-language enabled).
		/// </summary>
		/// <value>The text.</value>
		public LanguageStringCollection TextML
		{
			get { return _textMl; }
			set { this._textMl = value; }
		}

		public bool IsVisibleInternet
		{
			get { return this._isVisibleInternet; }
			set { this._isVisibleInternet = value; }
		}

		public bool IsVisiblePrintedCatalogue
		{
			get { return this._isVisiblePrintedCatalogue; }
			set { this._isVisiblePrintedCatalogue = value; }
		}

		public bool IsVisibleVap
		{
			get { return this._isVisibleVap; }
			set { this._isVisibleVap = value; }
		}

		#endregion

		#region ICloneable members

		public object Clone()
		{
			// A new instance still runs the order-position query before CopyFrom overwrites it.
			var clone = new AccessoryTextBlock();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// The ID is copied as well, so storing a clone targets the same row. The text collection
		/// is replaced by its Clone result rather than shared. If o is not an AccessoryTextBlock,
		/// only the base copy runs.
		/// </summary>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			var atb = o as AccessoryTextBlock;
			if (atb != null)
			{
				this._id = atb.ID;
				this._orderPosition = atb._orderPosition;
				this._textMl = atb._textMl.Clone() as LanguageStringCollection;
				this._isVisibleInternet = atb._isVisibleInternet;
				this._isVisiblePrintedCatalogue = atb._isVisiblePrintedCatalogue;
				this._isVisibleVap = atb._isVisibleVap;
			}
		}

		#endregion

		#region IComparable members

		public int CompareTo(object obj)
		{
			// A direct cast, so any other type throws InvalidCastException.
			var atb = (AccessoryTextBlock) obj;

			// Positions 3 and 5 order by position alone. Equal positions fall back to comparing
			// Text, which is culture-sensitive.
			if (this._orderPosition == atb._orderPosition)
			    return this.Text.CompareTo(atb.Text);
			else
			    return this._orderPosition.CompareTo(atb._orderPosition);
		}

		#endregion
	}
}
