/*
 * Holds one row of the InterfaceValues table, which links an article to an interface type with up
 * to two text values and a footnote id. Load(int) and LoadByValue query a row and pass it to
 * Load(DataRow), which fills the private fields. Store opens the row with the current ID, writes
 * the fields through Store(DataRow) and lets Update write the ID back into _id. Article,
 * InterfaceType and Footnote are fetched through Host.Current.DboManager on first access and then
 * cached. DisplayValue and CompareTo both read the cached InterfaceType, for its units and order
 * position.
 */
using System;
using System.Data;
using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Vap.Runtime.Helper;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Runtime.DataLayer.Misc
{
	public class InterfaceValue
		: DboBase, ICloneable, IComparable
	{
		#region Fields
		private int _articleId;
		private int _interfaceTypeId;
		private string _value1;
		private string _value2;
		private int _footnoteId;

		/// <summary>
		/// Filled lazily by the reference properties below. Setting ArticleID, InterfaceTypeID or
		/// FootnoteID later does not clear them. CopyFrom does not copy them, so a clone fetches
		/// its own.
		/// </summary>
		private FootnoteTextBlock _footnote;
		private InterfaceType _interfaceType;
		private DataLayer.Article.Article _article;
		#endregion

		#region Methods
		public void Load(int id)
		{
			// Whatever ExecuteRow returns goes to Load(DataRow), which stops after base.Load when
			// the row is null and leaves the fields as they were.
			DataRow row = Host.Current.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}",
				 TableName, id));
			Load(row);
		}

		public void LoadByValue(int articleID, int interfacetype_id)
		{
			// Selects by the article and interface type pair instead of by ID.
			DataRow row = Host.Current.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ArticleID]={1} AND [InterfaceTypeID]={2}",
				 TableName, articleID, interfacetype_id));
			Load(row);
		}

		public override void Delete()
		{
			// An object that was never stored (IsEmpty) issues no DELETE. The in-memory fields are
			// not changed either way.
			if (!this.IsEmpty)
				Host.Current.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, this.ID));
		}

		public override void Store()
		{
			using (var upd = Host.Current.DataQuerier.CreateUpdater())
			{
				// The row for the current ID is filled by Store(DataRow), and _id is passed by ref
				// so Update can put the row's ID into this object.
				upd.Open("SELECT * FROM [InterfaceValues] WHERE ID=@ID", Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = upd.CheckGetOrAddNewRow();
				Store(row);
				upd.Update(ref _id, TableName);
			}
		}

		public override string ToString()
		{
			// ' 10 ' and '20' give "10, 20". Value1 alone is returned untrimmed, Value2 alone
			// likewise, and both null gives null.
			if (_value1 != null && _value2 != null)
				return _value1.Trim() + ", " + _value2.Trim();
			else if (_value1 != null)
				return _value1;

			return _value2;
		}
		#endregion

		#region Static Member
		private static string TableName
		{
			get
			{
				return "InterfaceValues";
			}
		}
		#endregion

		public int ArticleID
		{
			get
			{
				return _articleId;
			}
			set
			{
				_articleId = value;
			}
		}

		public int InterfaceTypeID
		{
			get
			{
				return _interfaceTypeId;
			}
			set
			{
				_interfaceTypeId = value;
			}
		}

		public string Value1
		{
			get
			{
				return _value1;
			}
			set
			{
				_value1 = value;
			}
		}

		public string Value2
		{
			get
			{
				return _value2;
			}
			set
			{
				_value2 = value;
			}
		}

		public int FootnoteID
		{
			get
			{
				return _footnoteId;
			}
			set
			{
				_footnoteId = value;
			}
		}

		#region Referenzen
		public DataLayer.Article.Article Article
		{
			get
			{
				// Fetched once per instance; later reads return the cached object even if
				// _articleId has changed.
				if (_article == null)
				{
					_article = Host.Current.DboManager.GetArticleByID(_articleId);
				}

				return _article;
			}
		}


		public InterfaceType InterfaceType
		{
			get
			{
				if (_interfaceType == null)
				{
					_interfaceType = Host.Current.DboManager.GetInterfaceTypeByID(_interfaceTypeId);
				}

				return _interfaceType;
			}
		}

		public FootnoteTextBlock Footnote
		{
			get
			{
				if (_footnote == null)
				{
					_footnote = Host.Current.DboManager.GetFootnoteTextBlockByID(_footnoteId);
				}

				return _footnote;
			}
		}
		#endregion Referenzen

		public string DisplayValue
		{
			get
			{
				string displayVal = string.Empty;

				InterfaceType ifType = this.InterfaceType;

				// A lone "-" is shown without units. With Value2 set, 3, mm, 5, mm gives "3 mm - 5
				// mm"; otherwise only "Value1 Unit1" is formatted. Both formatted cases go through
				// ReplaceGreekCharsHtml.
				if (Value1 == "-")
				{
					displayVal = Value1;
				}
				else if (!string.IsNullOrEmpty(Value2))
				{
					displayVal = ApplicationHelper.ReplaceGreekCharsHtml(string.Format("{0} {1} - {2} {3}", Value1, ifType.Unit1, Value2, ifType.Unit2));
				}
				else
				{
					displayVal = ApplicationHelper.ReplaceGreekCharsHtml(string.Format("{0} {1}", Value1, ifType.Unit1));
				}

				return displayVal;
			}
		}

		/// <summary>
		/// Not read by Load, not written by Store and not copied by CopyFrom; it exists only in
		/// memory.
		/// </summary>
		public int FootnoteIndex { get; set; }

		#region Datenbank DBO Overrides

		public override void Load(DataRow row)
		{
			// base.Load runs before the null check, so the base class also sees a null row.
			base.Load(row);

			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _articleId, row["ArticleID"]);
			DBHelper.ReadField(out _interfaceTypeId, row["InterfaceTypeID"]);
			DBHelper.ReadField(out _value1, row["Value1"]);
			DBHelper.ReadField(out _value2, row["Value2"]);
			DBHelper.ReadField(out _footnoteId, row["FootnoteID"]);
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
				return;

			row["ArticleID"] = DBHelper.WriteField(_articleId);
			row["InterfaceTypeID"] = DBHelper.WriteField(_interfaceTypeId);
			row["Value1"] = DBHelper.WriteField(_value1);
			row["Value2"] = DBHelper.WriteField(_value2);
			row["FootnoteID"] = DBHelper.WriteField(_footnoteId);
		}
		#endregion

		#region ICloneable Member

		public object Clone()
		{
			var clone = new InterfaceValue();
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			// The ID is copied as well, so a clone points at the same database row and calling
			// Store on it updates that row.
			base.CopyFrom(o);

			var iv = o as InterfaceValue;
			if (iv != null)
			{
				_id = iv.ID;
				_articleId = iv._articleId;
				_interfaceTypeId = iv._interfaceTypeId;
				_value1 = iv._value1;
				_value2 = iv._value2;
				_footnoteId = iv._footnoteId;
			}
		}
		#endregion

		#region IComparable Member

		public int CompareTo(object obj)
		{
			// Orders first by the interface types' OrderPosition and, when those are equal, by ID.
			// For example, positions 2 and 5 give -3, so this value sorts first.
			var val = obj as InterfaceValue;

			InterfaceType interfaceType1 = this.InterfaceType;
			InterfaceType interfaceType2 = val.InterfaceType;

			if (interfaceType1.OrderPosition == interfaceType2.OrderPosition)
			{
				return this._id - val.ID;
			}

			return interfaceType1.OrderPosition - interfaceType2.OrderPosition;
		}
		#endregion
	}
}
