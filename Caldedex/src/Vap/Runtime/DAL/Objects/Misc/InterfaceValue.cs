/*
 * Maps one row of the InterfaceValues table, tying an article and an interface type to one or two
 * value strings and an optional footnote. Load(int) and LoadByValue fetch a row with a built query
 * and hand it to Load(DataRow). Store() writes the fields back through an updater keyed by ID. The
 * Article, InterfaceType and Footnote properties look up the referenced objects through DboManager
 * on first use and keep them; DisplayValue and CompareTo depend on that lookup. Values sort by
 * their interface type's order position, then by ID.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class InterfaceValue : Caldedex.Vap.Runtime.DAL.Base.DboBase, System.ICloneable, System.IComparable
	{
		private int									_articleId;
		private int									_interfaceTypeId;
		private string								_value1;
		private string								_value2;
		private int									_footnoteId;

		// BackingWeakTypes
		private FootnoteTextBlock				_footnote;
		private InterfaceType	_interfaceType;
		private Caldedex.Vap.Runtime.DAL.Objects.Article.Article							_article;

		public InterfaceValue(Caldedex.Vap.Runtime.BLL.Base.AppHost.IVapHost appHost) : base(appHost)
		{
		}

		public void Load(int id)
		{
			// The integer ID is formatted straight into the query text.
			System.Data.DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
			Load(row);
		}

		public void LoadByValue(int articleID, int interfacetype_id)
		{
			// Looks up the row by article and interface type. If a null row reaches Load, it
			// returns after base.Load without reading any fields.
			System.Data.DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ArticleID]={1} AND [InterfaceTypeID]={2}", TableName, articleID, interfacetype_id));
			Load(row);
		}

		public override void Delete()
		{
			if (IsEmpty)
				return;

			AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
		}

		public override void Store()
		{
			using (Zeta.EnterpriseLibrary.Data.Base.IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open ("SELECT * FROM [InterfaceValues] WHERE ID=@ID",AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				System.Data.DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				// _id is passed by ref so Update can assign the key of a newly added row.
				updater.Update(ref this._id, TableName);
			}
		}
		
		public override string ToString()
		{
			// When both values are present, each is trimmed and they are joined, so " 5 " and "10"
			// give "5, 10". When only Value1 is present it is returned untrimmed. Otherwise Value2
			// is returned, even when it is null.
			if (_value1 != null && _value2 != null)
				return _value1.Trim() + ", " + _value2.Trim();
			else if (_value1 != null)
				return _value1;
			else
				return _value2;
		}

		#region TableProps
		private static string TableName = "InterfaceValues";
		#endregion


		#region Accessors
		public int ArticleID
		{
			get { return _articleId; }
			set { _articleId = value; }
		}
		
		public int InterfaceTypeID
		{
			get { return _interfaceTypeId; }
			set { _interfaceTypeId = value; }
		}
		
		public string Value1
		{
			get { return _value1; }
			set { _value1 = value; }
		}
		
		public string Value2
		{
			get { return _value2; }
			set { _value2 = value; }
		}
		
		public int FootnoteID
		{
			get { return _footnoteId; }
			set { _footnoteId = value; }
		}
		#endregion

		#region Weaktypes
		/// <summary>
		/// Each referenced object is fetched once and cached. The ID setters do not clear these
		/// caches, so after ArticleID changes the property keeps returning the earlier article.
		/// </summary>
		public Caldedex.Vap.Runtime.DAL.Objects.Article.Article Article
		{
			get
			{
				if (_article == null)
				{
					_article = AppHost.DboManager.GetArticleByID(_articleId);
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
					_interfaceType = AppHost.DboManager.GetInterfaceTypeByID(_interfaceTypeId);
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
					_footnote = AppHost.DboManager.GetFootnoteTextBlockByID(_footnoteId);
				}

				return _footnote;
			}
		}
		#endregion

		#region Accessors
		public string DisplayValue
		{
			get
			{
				string result = string.Empty;
				InterfaceType interfaceType = this.InterfaceType;
				// A Value1 of "-" is shown alone, without units. Otherwise Value2 must be
				// non-null, since its Length is read.
				if (Value1 == "-")
				{
					result = Value1;
				}
				else
				{
					// With Value1 "5", Unit1 "V", Value2 "10" and Unit2 "V", the text is "5 V - 10
					// V" before ReplaceGreekCharsHtml is applied. An empty Value2 leaves just "5
					// V".
					if (Value2.Length > 0)
						result = Caldedex.Vap.Runtime.BLL.Helper.ApplicationHelper.ReplaceGreekCharsHtml(Value1 + " " + interfaceType.Unit1 + " - " + Value2 + " " + interfaceType.Unit2);
					else
						result = Caldedex.Vap.Runtime.BLL.Helper.ApplicationHelper.ReplaceGreekCharsHtml(Value1 + " " + interfaceType.Unit1);
				}
				return result;
			}
		}

		public int FootnoteIndex
		{
			// Reads Index from the footnote block, which FootnoteTextBlock.Load does not set.
			get { return Footnote.Index; }
		}

		public bool HasFootnote
		{
			// A FootnoteID of 0 or below counts as no footnote.
			get { return FootnoteID > 0; }
		}
		#endregion

		public override void Load(System.Data.DataRow row)
		{
			base.Load (row);
			if (row == null) return;

			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._id, row["ID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._articleId, row["ArticleID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._interfaceTypeId, row["InterfaceTypeID"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._value1, row["Value1"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._value2, row["Value2"]);
			Zeta.EnterpriseLibrary.Data.DBHelper.ReadField(out this._footnoteId, row["FootnoteID"]);
		}


		protected override void Store(System.Data.DataRow row)
		{
			base.Store (row);
			if (row == null) return;

			row["ArticleID"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this._articleId);
			row["InterfaceTypeID"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this._interfaceTypeId);
			row["Value1"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this._value1);
			row["Value2"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this._value2);
			row["FootnoteID"] = Zeta.EnterpriseLibrary.Data.DBHelper.WriteField(this._footnoteId);
		}

		#region ICloneable Members

		public object Clone()
		{
			InterfaceValue clone = new InterfaceValue(this.AppHost);
			clone.CopyFrom(this);
			return clone;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			InterfaceValue o2 = o as InterfaceValue;
			if (o2 != null)
			{
				this._id = o2.ID;
				this._articleId = o2._articleId;
				this._interfaceTypeId = o2._interfaceTypeId;
				this._value1 = o2._value1;
				this._value2 = o2._value2;
				// The cached referenced objects are not copied, so the clone looks them up again
				// on first use.
				this._footnoteId = o2._footnoteId;
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// obj must be a non-null InterfaceValue, and both interface types must resolve, since
		/// their OrderPosition is read. Positions 3 and 5 give -2. On equal positions the values
		/// order by ID.
		/// </summary>
		public int CompareTo(object obj)
		{
			InterfaceValue thisObj = obj as Caldedex.Vap.Runtime.DAL.Objects.Misc.InterfaceValue;

			InterfaceType thisItem = this.InterfaceType;
			InterfaceType thatItem = thisObj.InterfaceType;

			if (thisItem.OrderPosition == thatItem.OrderPosition)
				return _id - thisObj.ID;
			else
				return thisItem.OrderPosition - thatItem.OrderPosition;
		}

		#endregion
	}
}
