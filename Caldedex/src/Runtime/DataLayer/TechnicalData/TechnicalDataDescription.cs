/*
 * Describes one technical data attribute stored in TechnicalDataDescriptions: group, multilingual
 * title, unit, three visibility flags, order position, ObjectID and type. For calculated
 * attributes, Recalc copies FormulaMl and replaces each {ObjectID} placeholder with the article's
 * matching technical data value. It then evaluates every <$= … $> block with ExpressionEvaluator,
 * assigns the result to the given value's ValueMl and stores that value. Load and Store map the
 * fields to columns, with Formula<suffix> and Title<suffix> columns per language. The static
 * TechnicalDataDescriptions property loads all rows ordered by OrderPosition.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Caldedex.Runtime.Data;
using Caldedex.Runtime.Helper;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Runtime.DataLayer.TechnicalData
{
	public class TechnicalDataDescription
		: DboBase, IComparable
	{
		public int TechnicalDataGroupID;
		public LanguageStringCollection TitleMl = new LanguageStringCollection(true);
		public string Unit;
		public bool IsVisibleInternet = true;
		public bool IsVisiblePrintedCatalogue = true;
		public bool IsVisibleVap = true;
		/// <summary>
		/// Computed by a database call on every construction, including each row built by
		/// TechnicalDataDescriptions, before Load overwrites it.
		/// </summary>
		public int OrderPosition = Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;
		public string ObjectID;

		public bool IsObjectIDValid
		{
			get
			{
				// True only when ObjectID is neither null nor whitespace and no other row uses it.
				return this.ObjectID != null && this.ObjectID.Trim().Length > 0 && this.IsObjectIDUnique;
			}
		}


		public bool IsObjectIDUnique
		{
			get
			{
				object o;
				string objectID = (this.ObjectID ?? string.Empty).Replace("'", "''");
				// An object not yet stored counts every row with this ObjectID. A stored one
				// excludes its own ID so that its own row does not count. A null count result
				// counts as unique.
				if (this.IsEmpty)
				{
					o = Host.Current.DataQuerier.ExecuteValue(string.Format("SELECT COUNT(*) FROM [{0}] WHERE [ObjectID]='{1}'", TableName, objectID));
					return o == null ? true : Convert.ToInt32(o) <= 0;
				}

				o = Host.Current.DataQuerier.ExecuteValue(string.Format("SELECT COUNT(*) FROM [{0}] WHERE [ObjectID]='{1}' AND [ID]<>{2}", TableName, objectID, this.ID));
				return o == null ? true : Convert.ToInt32(o) <= 0;
			}
		}

		///<summary>
		/// Typ des Merkmals
		///</summary>
		public TypeEnum Type;

		public enum TypeEnum
		{
			Unknown = 0,
			Text = 1,
			Float = 2,
			Integer = 3,
			Calculated = 4
		}

		/// <summary>
		/// Values outside the five named members, such as (TypeEnum)9, return null.
		/// </summary>
		public static string ConvertTypeEnumToString(TypeEnum type)
		{
			switch (type)
			{
				case TechnicalDataDescription.TypeEnum.Unknown:
					return "Unbekannt";
				case TechnicalDataDescription.TypeEnum.Text:
					return "Text";
				case TechnicalDataDescription.TypeEnum.Float:
					return "Fließkommazahl";
				case TechnicalDataDescription.TypeEnum.Integer:
					return "Ganzzahlig";
				case TechnicalDataDescription.TypeEnum.Calculated:
					return "Berechnet";
			}

			return null;
		}

		public TechnicalDataGroup TechnicalDataGroup
		{
			// Assigning null sets the ID to 0. The getter is not cached and asks DboManager again
			// on each read.
			set
			{
				if (value == null)
				{
					this.TechnicalDataGroupID = 0;
				}
				else
				{
					this.TechnicalDataGroupID = value.ID;
				}
			}

			get
			{
				return Host.Current.DboManager.GetTechnicalDataGroupByID(this.TechnicalDataGroupID);
			}
		}

		public string Title
		{
			get
			{
				return TitleMl.GetString();
			}
		}

		///<summary>
		/// nur wenn Type == Calculated sind diese Werte gesetzt.
		///</summary>
		public LanguageStringCollection FormulaMl = new LanguageStringCollection(true);

		public string Formula
		{
			get
			{
				return FormulaMl.GetString();
			}

		}

		public string VisibilityString
		{
			get
			{
				// All three flags set gives "IPV"; internet and VAP only gives "IV"; none gives an
				// empty string.
				string res = "";

				if (IsVisibleInternet)
				{
					res += "I";
				}

				if (IsVisiblePrintedCatalogue)
				{
					res += "P";
				}

				if (IsVisibleVap)
				{
					res += "V";
				}

				return res;
			}
		}

		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out this.TechnicalDataGroupID, row["TechnicalDataGroupID"]);
			DBHelper.ReadField(out this.Unit, row["Unit"]);
			DBHelper.ReadField(out this.IsVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField(out this.IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField(out this.IsVisibleVap, row["IsVisibleVap"]);
			DBHelper.ReadField(out this.OrderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out this.ObjectID, row["ObjectID"]);

			int type;
			DBHelper.ReadField(out type, row["Type"]);
			// The stored integer is cast without a range check. A number such as 7 becomes an
			// unnamed enum value, for which ConvertTypeEnumToString returns null.
			this.Type = (TypeEnum)type;

			string s;
			foreach (LanguageString ls in FormulaMl)
			{
				DBHelper.ReadField(out s, row["Formula" + ls.DbFieldSuffix]);
				ls.Text = s;
			}

			foreach (LanguageString ls in TitleMl)
			{
				DBHelper.ReadField(out s, row["Title" + ls.DbFieldSuffix]);
				ls.Text = s;
			}
		}

		public void LoadByTitleDeIntelli(int group_id, string title)
		{
			// Only rows of the given group are scanned. The first whose Title_de equals title,
			// ignoring case, is loaded; with no match nothing changes.
			DataTable tbl = Host.Current.DataQuerier.ExecuteTable(string.Format("SELECT * FROM [{0}] WHERE [TechnicalDataGroupID]={1}", TableName, group_id));
			foreach (DataRow row in tbl.Rows)
			{
				string descr_tit_de = Convert.ToString(row["Title_de"]);
				if (string.Equals(title, descr_tit_de, StringComparison.OrdinalIgnoreCase))
				{
					this.Load(row);
					return;
				}
			}
		}

		public override void Delete()
		{
			// Unlike the other deletes, this one passes the ID as a parameter. Objects that were
			// never stored are skipped.
			if (!this.IsEmpty)
				Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM [TechnicalDataDescriptions] WHERE [ID]=@ID", Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@ID", this.ID)));
		}

		public override void Store()
		{
			using (var upd = Host.Current.DataQuerier.CreateUpdater())
			{
				upd.Open("SELECT * FROM [TechnicalDataDescriptions] WHERE ID= @ID", Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = upd.CheckGetOrAddNewRow();
				Store(row);
				upd.Update(ref _id, TableName);
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
				return;

			row["TechnicalDataGroupID"] = DBHelper.WriteField(this.TechnicalDataGroupID);
			row["Unit"] = DBHelper.WriteField(this.Unit);
			row["IsVisibleInternet"] = DBHelper.WriteField(this.IsVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(this.IsVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(this.IsVisibleVap);
			row["OrderPosition"] = DBHelper.WriteField(this.OrderPosition);
			row["ObjectID"] = DBHelper.WriteField(this.ObjectID);
			row["Type"] = DBHelper.WriteField(this.Type);

			foreach (var v in FormulaMl)
			{
				row["Formula" + v.DbFieldSuffix] = DBHelper.WriteField(v.Text);
			}

			foreach (var v in TitleMl)
			{
				row["Title" + v.DbFieldSuffix] = DBHelper.WriteField(v.Text);
			}
		}

		public override string ToString()
		{
			return this.Title;
		}

		#region Static Member

		private static string TableName
		{
			get
			{
				return "TechnicalDataDescriptions";
			}
		}

		public static TechnicalDataDescription[] TechnicalDataDescriptions
		{
			get
			{
				DataTable tbl = Host.Current.DataQuerier.ExecuteTable(
					string.Format("SELECT * FROM [{0}] ORDER BY [OrderPosition]", TableName));

				// Returns null both when the query returns nothing and when every row loads as
				// empty, so callers get null rather than an empty array.
				if (tbl == null)
					return null;

				var coll = new System.Collections.ArrayList(tbl.Rows.Count);
				TechnicalDataDescription d;
				foreach (DataRow row in tbl.Rows)
				{
					d = new TechnicalDataDescription();
					d.Load(row);

					// Rows after which the loaded object still reports IsEmpty are left out.
					if (!d.IsEmpty)
					{
						coll.Add(d);
					}
				}

				if (coll.Count == 0)
					return null;

				return (TechnicalDataDescription[])coll.ToArray(typeof(TechnicalDataDescription));
			}
		}
		#endregion

		#region formula calc

		private LanguageStringCollection RecalcCalculated(TechnicalDataValue val)
		{
			LanguageStringCollection descr_mls = RecalcCalculatedString(val);
			// Every LanguageTypeEnum member is evaluated, each through the collection's indexer.
			foreach (LanguageTypeEnum l in Enum.GetValues(typeof(LanguageTypeEnum)))
			{
				descr_mls[l] = DoExpandAndEvaluateCode(descr_mls[l]);
			}
			return descr_mls;
		}

		private static string DoExpandAndEvaluateCode(string mixed)
		{
			if (mixed == null || mixed.Trim().Length == 0)
				return mixed;

			string res = mixed;

			string cs_open_block_delimiter = "<$=";
			string cs_close_block_delimiter = "$>";
			// The pattern is non-greedy and '.' does not cross line breaks, so each block ends at
			// its first "$>" and blocks spanning lines are left as text.
			var re = new Regex(@"(\<\$=.+?\$>)");
			var matches = re.Matches(res);
			foreach (Match m in matches)
			{
				// Strips the three-character opener and the two-character closer. For example,
				// "<$=1+2$>" (8 characters) yields "1+2".
				string code_to_evaluate = m.Value.Substring(cs_open_block_delimiter.Length,
															m.Value.Length - (cs_open_block_delimiter.Length + cs_close_block_delimiter.Length));

				//<$= 4 + 4 $> -> (4 + 4).ToString()
				string replaced_with_parser_code = string.Format("({0}).ToString()", code_to_evaluate);
				string new_computed_value = ExpressionEvaluator.EvaluateToString(replaced_with_parser_code);

				// The whole match, delimiters included, is replaced by the result. string.Replace
				// also replaces any identical block elsewhere in the text.
				res = res.Replace(m.Value, new_computed_value);
			}

			return res;
		}

		private LanguageStringCollection RecalcCalculatedString(TechnicalDataValue val)
		{
			// Works on a clone so the stored formulas keep their placeholders for the next
			// recalculation.
			LanguageStringCollection retValue = this.FormulaMl.Clone() as LanguageStringCollection;

			if (retValue != null)
			{
				// For example, "<$= {LEN} * 2 $>" with LEN valued "5" becomes "<$= 5 * 2 $>",
				// which DoExpandAndEvaluateCode then evaluates.
				Regex regExp = new Regex(@"(\{[^\}]+\})");

				foreach (LanguageTypeEnum curLang in Enum.GetValues(typeof(LanguageTypeEnum)))
				{
					if (retValue[curLang] != null && retValue[curLang].Trim().Length > 0)
					{
						MatchCollection matches = regExp.Matches(retValue[curLang]);

						foreach (Match match in matches)
						{
							// Strips the braces to get the ObjectID. An unknown ID is replaced by
							// an empty string.
							string objectID = match.Value.Trim(new char[] { '{', '}' });
							string theValue = LookupTechnicalDataValue(val, objectID);

							retValue[curLang] = retValue[curLang].Replace(match.Value, theValue);
						}
					}
				}
			}

			return retValue;
		}


		#endregion

		public void Recalc(TechnicalDataValue val)
		{
			// alle Felder müssen new berechnet werden.
			// entweder andere Formeln, und/ode alte Werte der Felder die in den Formeln enthalten waren.
			if (this.Type == TypeEnum.Calculated)
			{
				LanguageStringCollection mls = this.RecalcCalculated(val);
				PropagateCalculatedField(val, mls);
				val.Store();
			}
		}

		private static void PropagateCalculatedField(TechnicalDataValue val, LanguageStringCollection fieldval)
		{
			// Replaces the whole collection reference on the value rather than copying texts into
			// it.
			val.ValueMl = fieldval;
		}

		private static string LookupTechnicalDataValue(TechnicalDataValue val, string objectID)
		{
			// Returns an empty string when the value has no article or no value with that
			// ObjectID, so the placeholder simply disappears from the formula.
			if (val.Article == null)
				return "";

			TechnicalDataValue tdv = val.Article.GetTechnicalDataValueWithObjectID(objectID);
			if (tdv == null)
				return "";

			return tdv.Value;
		}

		#region IComparable Member

		public int CompareTo(object obj)
		{
			// The argument is cast directly. The order depends on OrderPosition alone, so equal
			// positions compare as 0.
			TechnicalDataDescription td_2 = (TechnicalDataDescription)obj;

			return this.OrderPosition.CompareTo(td_2.OrderPosition);
		}
		#endregion
	}
}
