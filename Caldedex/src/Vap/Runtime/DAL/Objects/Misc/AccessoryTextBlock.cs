/*
 * Holds one row of AccessoryTextBlocks: an order position, a multi-language text and three
 * visibility flags. The constructor places a new block after the table's current highest
 * OrderPosition and creates a language string collection. The entries of that collection decide
 * which columns Load and Store touch, each named Text plus the entry's DbFieldSuffix. Store writes
 * through an updater keyed by ID, LoadByTextDeIntelli finds a row by its Text_de value, and
 * sorting goes by OrderPosition, then by Text.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Data.Common;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	[System.Diagnostics.DebuggerDisplay("ID = {ID}, text = {Text}")]
	public class AccessoryTextBlock : DboBase, ICloneable, IComparable
	{
		#region private fields
		private int _orderPosition;
		private LanguageStringCollection _textMl;
		/// <summary>
		/// The three flags start as true, so a new block counts as visible in all three places
		/// until they are changed or loaded.
		/// </summary>
		private bool _isVisibleInternet = true;
		private bool _isVisiblePrintedCatalogue = true;
		private bool _isVisibleVap = true;
		#endregion


		#region c'tors
		public AccessoryTextBlock(IVapHost appHost)
			: base(appHost)
		{
			// Runs a query on every construction, Clone included. For example, a highest position
			// of 7 gives 8.
			_orderPosition = appHost.DboManager.GetHighestOrderPosition(TableName) + 1;
			// The collection is built for the current user language, and its entries fix the Text
			// columns read and written below.
			_textMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}		
		#endregion


		#region LoadByTextDeIntelli
		public void LoadByTextDeIntelli(string text)
		{
			// Reads the whole table in OrderPosition order so that the loop below meets rows by
			// position.
			DataTable table = AppHost.DataQuerier.ExecuteTable("SELECT * FROM [" + TableName + "] ORDER BY [OrderPosition]");
			foreach (DataRow row in table.Rows)
			{
				string textDe = Convert.ToString(row["Text_de"]);
				// The comparison is ordinal and ignores case.
				if (string.Equals(text, textDe, StringComparison.OrdinalIgnoreCase))
				{
					Load(row);
					// Stops at the first match, so among rows with the same German text the one
					// earliest in OrderPosition is loaded. With no match, the object keeps its
					// current state.
					return;
				}
			}
		}
		#endregion


		#region Store
		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				// Same updater pattern as the other row objects: open by ID, fill the row through
				// Store(row), then write back with _id passed by reference.
				updater.Open("SELECT * FROM [AccessoryTextBlocks] WHERE ID=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				updater.Update(ref _id, TableName);
			}
		}
		#endregion


		#region Delete
		public override void Delete()
		{
			if (!IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
			}
		}
		#endregion


		#region ToString
		public override string ToString()
		{
			return Text;
		}
		#endregion


		#region public properties
		public string Text
		{
			get
			{
				// Uses the application's default language, not the current user language the
				// collection was built with.
				return _textMl.GetString(AppHost.Settings.DefaultLanguage);
			}
		}

		public string VisibilityString
		{
			get
			{
				// The letters are appended in a fixed order. All three flags give "IPV", only the
				// printed and Vap flags give "PV", and no flags give an empty string.
				string str = String.Empty;
				if (_isVisibleInternet)
				{
					str += "I";
				}

				if (_isVisiblePrintedCatalogue)
				{
					str += "P";
				}

				if (_isVisibleVap)
				{
					str += "V";
				}
				return str;
			}
		}
		#endregion


		#region private methods
		#region Load
		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _orderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out _isVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField(out _isVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField(out _isVisibleVap, row["IsVisibleVap"]);

			// Each entry reads its own column, "Text" plus DbFieldSuffix. A row without such a
			// column makes the DataRow indexer throw.
			foreach (LanguageString stringML in _textMl)
			{
				string valueString;

				DBHelper.ReadField(out valueString, row["Text" + stringML.DbFieldSuffix]);

				stringML.Text = valueString;
			}
		}
		#endregion


		#region Store
		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
			{
				return;
			}

			row["OrderPosition"] = DBHelper.WriteField(_orderPosition);
			row["IsVisibleInternet"] = DBHelper.WriteField(_isVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(_isVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(_isVisibleVap);

			foreach (LanguageString stringML in _textMl)
			{
				// Writes one column per language entry, mirroring the loop in Load.
				row["Text" + stringML.DbFieldSuffix] = DBHelper.WriteField(stringML.Text);
			}
		}
		#endregion
		#endregion


		#region private properties
		#region TableName
		private static string TableName
		{
			get
			{
				return "AccessoryTextBlocks";
			}
		}
		#endregion
		#endregion


		#region public properties
		public int OrderPosition
		{
			get
			{
				return _orderPosition;
			}
			set
			{
				_orderPosition = value;
			}
		}

		public LanguageStringCollection TextML
		{
			get
			{
				return _textMl;
			}
			// Replacing the collection changes which entries the next Load or Store iterates.
			set
			{
				_textMl = value;
			}
		}

		public bool IsVisibleInternet
		{
			get
			{
				return _isVisibleInternet;
			}
			set
			{
				_isVisibleInternet = value;
			}
		}
		
		public bool IsVisiblePrintedCatalogue
		{
			get
			{
				return _isVisiblePrintedCatalogue;
			}
			set
			{
				_isVisiblePrintedCatalogue = value;
			}
		}

		public bool IsVisibleVap
		{
			get
			{
				return _isVisibleVap;
			}
			set
			{
				_isVisibleVap = value;
			}
		}
		#endregion


		#region ICloneable Members
		public object Clone()
		{
			// The constructor's new OrderPosition is overwritten by CopyFrom, but its query still
			// runs.
			AccessoryTextBlock accessoryTBlock = new AccessoryTextBlock(AppHost);
			accessoryTBlock.CopyFrom(this);
			return accessoryTBlock;
		}
		#endregion


		#region CopyFrom
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			AccessoryTextBlock accessoryTB = o as AccessoryTextBlock;
			if (accessoryTB != null)
			{
				_id = accessoryTB.ID;
				_orderPosition = accessoryTB._orderPosition;
				// Takes the collection's Clone() result instead of sharing the source's reference.
				_textMl = accessoryTB._textMl.Clone() as LanguageStringCollection;
				_isVisibleInternet = accessoryTB._isVisibleInternet;
				_isVisiblePrintedCatalogue = accessoryTB._isVisiblePrintedCatalogue;
				_isVisibleVap = accessoryTB._isVisibleVap;
			}
		}
		#endregion


		#region IComparable Members
		public int CompareTo(object obj)
		{
			// The cast throws for an object of another type.
			AccessoryTextBlock accessoryTB = (AccessoryTextBlock)(obj);

			if (_orderPosition == accessoryTB._orderPosition)
			{
				// When positions are equal, the texts in the default language decide, using
				// string.CompareTo.
				return Text.CompareTo(accessoryTB.Text);
			}
			else
			{
				return _orderPosition.CompareTo(accessoryTB._orderPosition);
			}
		}
		#endregion
	}
}
