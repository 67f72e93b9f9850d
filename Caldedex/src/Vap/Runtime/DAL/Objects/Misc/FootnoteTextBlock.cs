/*
 * Maps one row of the FootnoteTextBlocks table to an object holding a footnote category and its
 * text in several languages. Load fills the fields from a DataRow, and Store(row) writes them
 * back. The parameterless Store runs that row write through an updater round trip keyed by ID, and
 * Delete removes the row by ID. The text collection is created in the constructor, and its entries
 * decide which Text columns are read and written. Blocks sort by category and then by
 * default-language text, and equality rests on ID alone.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class FootnoteTextBlock : Caldedex.Vap.Runtime.DAL.Base.DboBase, System.ICloneable, System.IComparable
	{
		public enum TypeEnum
		{
			Accessory			= 0,
			Interface			= 1,
			ShipmentVolume		= 2,
			TechnicalData		= 3,
			General             = 4,
		}

		private TypeEnum															_type;
		private Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection			_textMl;

		public FootnoteTextBlock(Caldedex.Vap.Runtime.BLL.Base.AppHost.IVapHost appHost) : base(appHost)
		{
			// The collection starts in the current user's language, while Text reads
			// DefaultLanguage. Its entries decide which Text columns Load and Store touch.
			_textMl = new Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		public void LoadByTextDeIntelli(string text)
		{
			// Rows come back ordered by Type, so when several rows share the same German text, the
			// one with the lowest Type is loaded. If no row matches, the object is left unchanged.
			System.Data.DataTable table = AppHost.DataQuerier.ExecuteTable("SELECT * FROM ["+TableName+"] ORDER BY [Type]");
			foreach (System.Data.DataRow row in table.Rows)
			{
				string rowText = System.Convert.ToString(row["Text_de"]);
				if (System.String.Equals(text, rowText, System.StringComparison.OrdinalIgnoreCase))
				{
					Load(row);
					return;
				}
			}
		}

		public override void Store()
		{
			using (Zeta.EnterpriseLibrary.Data.Base.IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open ("SELECT * FROM [FootnoteTextBlocks] WHERE ID=@ID",AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				System.Data.DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				// _id is passed by ref so Update can assign the key of a newly added row to this
				// object.
				updater.Update(ref this._id, TableName);
			}
		}

		public override void Delete()
		{
			// Returns without touching the database when IsEmpty is true.
			if (IsEmpty)
				return;

			AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM ["+TableName+"] WHERE [ID]=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
		}
		
		public override string ToString()
		{
			return Text;
		}

		#region TableProps
		private static string TableName = "FootnoteTextBlocks";
		#endregion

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

		public Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection TextML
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
				return _textMl.GetString(AppHost.Settings.DefaultLanguage);
			}
		}

		public int Index { get; set; }

		public string ImageUrl { get; set; }

		public override void Load(System.Data.DataRow row)
		{
			base.Load (row);
			if (row == null) return;

			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out _id, row["ID"]);
			int temp;
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out temp, row["Type"]);
			// Any integer casts to TypeEnum without error, so a stored value outside 0 to 4 gives
			// an unnamed enum value.
			_type = (TypeEnum) temp;
			
			// Only languages already in _textMl are read. For a suffix of "_de", the column read
			// is Text_de.
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in _textMl)
			{
				string text;
				Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out text, row["Text"+langstr.DbFieldSuffix]);
				langstr.Text = text;
			}
		}

		protected override void Store(System.Data.DataRow row)
		{
			base.Store (row);
			if (row == null) return;

			row["Type"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(_type);
			
			foreach (Caldedex.Vap.Runtime.BLL.Collections.LanguageString langstr in _textMl)
				row["Text"+langstr.DbFieldSuffix] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField( langstr.Text );
		}

		#region ICloneable Members

		public object Clone()
		{
			FootnoteTextBlock clone = new FootnoteTextBlock(this.AppHost);
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			FootnoteTextBlock o2 = o as FootnoteTextBlock;
			if (o2 != null)
			{
				_id = o2.ID;
				_type = o2._type;
				// The text collection is cloned, so editing the copy's texts leaves the source
				// unchanged. Index and ImageUrl are not copied and keep their defaults on the
				// clone.
				_textMl = o2._textMl.Clone() as Caldedex.Vap.Runtime.BLL.Collections.LanguageStringCollection;
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// obj must be a non-null FootnoteTextBlock, otherwise thisObj is null and reading its Type
		/// throws. Blocks sort by Type first, so Accessory (0) comes before General (4), and then
		/// by default-language Text within one Type.
		/// </summary>
		public int CompareTo(object obj)
		{
			FootnoteTextBlock thisObj = obj as FootnoteTextBlock;

			if (_type == thisObj.Type)
				return Text.CompareTo(thisObj.Text);
			else
				return _type.CompareTo(thisObj._type);
		}

		public override bool Equals(object obj)
		{
			if (obj is FootnoteTextBlock)
			{
				FootnoteTextBlock thisObj = obj as FootnoteTextBlock;
				// Bei gleicher Id, gleiche TextBausteine
				return this.ID == thisObj.ID;
			}

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
		
		public void BuildFromResManId(string resmanid)
		{
			// The ID comes from the string's hash code rather than from a stored row, so two
			// blocks built from the same key compare Equal.
			this._id = resmanid.GetHashCode(); // Id auf einen Hashcode legen!
			this.Type = TypeEnum.General;
			this.TextML = AppHost.ResMan.GetString(resmanid);
		}

		public void BuildFromLegendText(LegendText legendText)
		{
			_id = legendText.ID;
			this.Type = TypeEnum.General;
			// The legend's collection is assigned, not cloned, so both objects share the same
			// language strings.
			this.TextML = legendText.ValueMl;
		}
	}
}
