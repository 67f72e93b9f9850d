/*
 * Persists a footnote text, made of a type category and a multilingual text, as one row of the
 * FootnoteTextBlocks table. Load reads the ID, the integer Type and one Text column per language
 * string in the collection, and Store(row) writes the same columns back. The parameterless Store
 * opens the row for the current ID, fills it through Store(row) and hands it to the updater to
 * save. Instances sort by type and then by displayed text, and two blocks are equal when their IDs
 * match. LoadByTextDeIntelli finds a record by scanning every row for a matching German text.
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
using Caldedex.Vap.Resources;

namespace Caldedex.Runtime.DataLayer.Misc
{
	public class FootnoteTextBlock : DboBase, ICloneable, IComparable
	{
		#region	Enumerations

		/// <summary>
		/// The numeric values are what the Type column holds, and Load casts the stored integer
		/// straight back, so existing rows depend on these numbers staying the same.
		/// </summary>
		public enum TypeEnum
		{
			Accessory = 0,
			Interface = 1,
			ShipmentVolume = 2,
            TechnicalData = 3,
		}

		#endregion	//	Enumerations
		#region	Variables

		private TypeEnum _type = TypeEnum.Accessory;
		/// <summary>
		/// Load and Store walk this collection and build a column name "Text" plus each entry's
		/// DbFieldSuffix, so every entry needs a matching column in the table.
		/// </summary>
		private LanguageStringCollection _textMl = new LanguageStringCollection(true);

		#endregion	//	Variables
		#region	Methods

		/// <summary>
		/// Loads the base on the unique german text value.
		/// </summary>
		/// <param name="text">The text.</param>
		public void LoadByTextDeIntelli(string text)
		{
			// The whole table is read and compared in memory, in ascending Type order, and the
			// first match is loaded; with duplicate German texts the row with the lowest Type
			// wins, and with no match the object keeps its current state.
			DataTable dt = AppHost.Host.Current.DataQuerier.ExecuteTable(String.Format("SELECT * FROM [{0}] ORDER BY [Type]", TableName));
			foreach (DataRow row in dt.Rows)
			{
				// Convert.ToString turns a DBNull column into an empty string, so an empty search
				// text matches a row that has no German text.
				string text_de = Convert.ToString(row["Text_de"]);
				if (String.Equals(text, text_de, StringComparison.OrdinalIgnoreCase))
				{
					Load(row);
					return;
				}
			}
		}

		#endregion	//	Methods
        private static string TableName
        {
            get
            {
                return "FootnoteTextBlocks";
            }
        }

	    public TypeEnum Type
	    {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
	    }

	    public LanguageStringCollection TextML
	    {
            get
            {
                return _textMl;
            }
            set
            {
                _textMl = value;
            }
	    }

		public string Text
		{
			get
			{
				// The text comes from the collection's GetString, and both ToString and CompareTo
				// rely on it.
				return _textMl.GetString();
			}
		}

		/// <summary>
		/// Gets or sets the index for dynamically built footnotes.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public int Index { get; set; }

		public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
            {
                // The row selected by this ID is filled by Store(row), and Update receives _id by
                // reference so it can write an ID back into this object.
                updater.Open("SELECT * FROM [FootnoteTextBlocks] WHERE ID=@ID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter("@ID", ID)));

                DataRow row = updater.CheckGetOrAddNewRow();

                Store(row);

                updater.Update(ref _id, TableName);
            }
        }

        public override void Delete()
        {
            // An empty object has no row to remove, so no statement is sent.
            if (IsEmpty)
            {
                return;
            }

			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				String.Format("DELETE FROM [{0}] WHERE [ID]=@ID", TableName),
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter("@ID", ID)));
        }
		public override string ToString()
		{
			return Text;
		}

		#region	Overrides

		public override void Load(DataRow row)
		{
			base.Load(row);
			// base.Load runs even for a null row; the check then leaves this class's fields
			// unchanged.
			if (row == null)
			{
				return;
			}
			
			DBHelper.ReadField(out _id, row["ID"]);

		    int buffer;
            DBHelper.ReadField(out buffer, row["Type"]);
            // The cast does not validate the value, so an integer outside 0 to 3 becomes an
            // unnamed TypeEnum value rather than an error.
            _type = (TypeEnum) buffer;

			string s;
			// Each language entry reads "Text" plus its suffix; for a suffix of "_de" that is the
			// Text_de column that LoadByTextDeIntelli searches.
			foreach (LanguageString ls in _textMl)
			{
                DBHelper.ReadField(out s, row["Text" + ls.DbFieldSuffix]);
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

            row["Type"] = DBHelper.WriteField(_type);

			foreach (LanguageString ls in _textMl)
			{
				row["Text" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			}
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The copy is built through CopyFrom, so it gets the ID, the type and the result of
			// the text collection's Clone.
			FootnoteTextBlock result = new FootnoteTextBlock();
			result.CopyFrom(this);
			return result;
		}
		
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			FootnoteTextBlock sv = o as FootnoteTextBlock;
			if (sv != null)
			{
				_id = sv.ID;
	            _type = sv._type;
	            // This assigns the collection's Clone result, not the source's own reference.
	            _textMl = sv._textMl.Clone() as LanguageStringCollection;
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Type order comes first and text order second; for example, an Interface block (1) with
		/// text "A" sorts after an Accessory block (0) with text "Z".
		/// </summary>
		public int CompareTo(Object obj)
		{
			FootnoteTextBlock other = obj as FootnoteTextBlock;

			if (_type == other._type)
			{
				return Text.CompareTo(other.Text);
			}

			return _type.CompareTo(other._type);
		}

		#endregion

		public override bool Equals(object obj)
		{
			if (obj is FootnoteTextBlock)
			{
				FootnoteTextBlock o = obj as FootnoteTextBlock;
				// Only the IDs are compared, so two blocks with different types or texts but the
				// same ID count as equal; non-footnote objects fall back to base equality.
				return ID == o.ID;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
