/*
 * Represents one technical-data value of an article: a row of the TechnicalDataValues table that
 * links an article ID and a technical-data description ID to a multilingual text, a display flag
 * and a footnote ID. Static helpers run stored procedures to fetch one value for an article,
 * either by the description's object ID or by its numeric ID, or to copy all values from one
 * article to another. RecalcAll walks every value the DboManager returns. Load and Store map row
 * columns to fields, using one Value column per language suffix, and the public Store opens the
 * row by ID, fills it and writes it back. Article, TechnicalDataDescription and Footnote are
 * fetched lazily from the DboManager and then cached.
 */
using System;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Runtime.DataLayer.Misc;
using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Runtime.Misc;
using Caldedex.Runtime.Data;

namespace Caldedex.Runtime.DataLayer.TechnicalData
{
	public class TechnicalDataValue:DboBase,
		ICloneable,IComparable
	{

		#region static methods
		/// <summary>
		/// Fetches every value through the DboManager and lets each one's description recalculate
		/// it; a null array leaves everything unchanged.
		/// </summary>
		public static void RecalcAll() {
			TechnicalDataValue[] allTDVs = Host.Current.DboManager.GetAllTechnicalDataValues();
			if (allTDVs != null) {
				foreach (TechnicalDataValue tdv in allTDVs) {
					tdv.RecalcCalculatedFields();
				}
			}
		}
		#endregion
		#region GetArticleTechnicalDataValueWithObjectID
		/// <summary>
		/// Runs the stored procedure with the article's ID and the description's object ID, sending
		/// an empty string when objectID is null. Returns null both when no row comes back and when
		/// the loaded value is empty, so callers need only one null check.
		/// </summary>
		public static TechnicalDataValue GetArticleTechnicalDataValueWithObjectID(
			Article.Article article,string objectID) {
				
			string sql =
				@"EXECUTE [GetArticleTechnicalDataValueWithObjectID] 
					@ArticleID=@ArticleID,
					@TechnicalDataDescriptionObjectID=@ObjectID";
			
				
			DataRow row = Host.Current.DataQuerier.ExecuteRow(sql,
				Host.Current.DataQuerier.CreateParameterCollection(
					Host.Current.DataQuerier.CreateParameter("@ArticleID",article.ID),
					Host.Current.DataQuerier.CreateParameter("@ObjectID",objectID ?? string.Empty)));
			if (row == null) return null;
			
			TechnicalDataValue tdv = new TechnicalDataValue();
			tdv.Load(row);
			
			// A row that loads into an empty object is treated the same as no match.
			if (tdv.IsEmpty) return null;
			
			return tdv;
		}

		#endregion

		#region GetArticleTechnicalDataValueWithDescription
		/// <summary>
		/// Same lookup as the object-ID variant, but keyed by the description's numeric ID, with
		/// the same null result for no row or an empty value.
		/// </summary>
		public static TechnicalDataValue GetArticleTechnicalDataValueWithDescription(
			Article.Article article,int tdd_id) {
				
			string sql =
				@"EXECUTE [GetArticleTechnicalDataValueWithID] 
					@ArticleID=@ArticleID,
					@TechnicalDataDescriptionID=@TddID";
			
				
			DataRow row = Host.Current.DataQuerier.ExecuteRow(sql,
				Host.Current.DataQuerier.CreateParameterCollection(
					Host.Current.DataQuerier.CreateParameter("@ArticleID",article.ID),
					Host.Current.DataQuerier.CreateParameter("@TddID",tdd_id)));
			if (row == null) return null;
			
			TechnicalDataValue tdv = new TechnicalDataValue();
			tdv.Load(row);
			
			if (tdv.IsEmpty) return null;
			
			return tdv;
		}

		#endregion
		#region CopyFromArticleToArticle

		public static void CopyFromArticleToArticle(Article.Article from, Article.Article to) {
			// Nothing is sent to the database if either article is null or both have the same ID,
			// so an article is never copied onto itself.
			if ((from == null) || (to == null) || (from.ID == to.ID)) return;

			string sql =
				@"EXECUTE [CopyTechnicalDataValuesFromArticleToArticle] 
					@FromArticleID=@FromArticleID, 
					@ToArticleID=@ToArticleID";

			Caldedex.Vap.Runtime.Base.AppHost.Host.Current.DataQuerier.ExecuteNonQuery(sql,
				Host.Current.DataQuerier.CreateParameterCollection(
					Host.Current.DataQuerier.CreateParameter("@FromArticleID",from.ID),
					Host.Current.DataQuerier.CreateParameter("@ToArticleID",to.ID)));
		}
		#endregion


		#region RecalcCalculatedFields
		/// <summary>
		/// Hands this value to its description, which computes the calculated fields; if no
		/// description is found for the stored ID, nothing changes.
		/// </summary>
		public void RecalcCalculatedFields() {
			TechnicalDataDescription tdd = this.TechnicalDataDescription;
			if (tdd != null) {
				tdd.Recalc(this);
			}
		}

		#endregion


		#region CRUD
		#region Delete

		/// <summary>
		/// Löscht das Element
		/// </summary>
		public override void Delete() {
			// Only a non-empty object issues the DELETE, so an object that was never loaded or
			// stored causes no database call.
			if (!this.IsEmpty) {
				Host.Current.DataQuerier.ExecuteNonQuery (
					"DELETE FROM [TechnicalDataValues] WHERE [ID]=@ID",
					Host.Current.DataQuerier.CreateParameterCollection (
					       Host.Current.DataQuerier.CreateParameter ("@ID",this.ID)));
			}
		}
		#endregion

		#region Store
		/// <summary>
		/// Speichert das Element in der Datenbank 
		/// </summary>
		public override void Store () {
			// The updater selects the row with this ID, Store(row) fills the row that
			// CheckGetOrAddNewRow returns, and Update receives _id by reference so it can write
			// the stored ID back into this object.
			using(IAdoNetUpdater upd = Host.Current.DataQuerier.CreateUpdater()) {
				upd.Open("SELECT * FROM [TechnicalDataValues] WHERE ID= @ID",
				         Host.Current.DataQuerier.CreateParameterCollection(
				       	Host.Current.DataQuerier.CreateParameter("@ID",this.ID)));
				
				DataRow row = upd.CheckGetOrAddNewRow();
				Store(row);
				upd.Update(ref _id,TableName);
			}
		}
		#endregion
		#endregion CRUD
		
		
		#region ToString
		/// <summary>
		/// Returns the text from the multilingual value, so lists and logs show the value itself.
		/// </summary>
		public override string ToString() {
			return Value;
		}
		#endregion

		#region Load
		/// <summary>
		/// The base Load runs before the null check; after it, each language entry in _valueMl
		/// reads its own column, named "Value" plus that entry's DbFieldSuffix, so the entries in
		/// the collection decide which columns must exist in the row.
		/// </summary>
		public override void Load(System.Data.DataRow row) {
			base.Load (row);
			if (row == null) return;
			DBHelper.ReadField(out _id,row["ID"]);
			DBHelper.ReadField(out _articleId,row["ArticleID"]);
			DBHelper.ReadField(out _technicalDataDescriptionId,row["TechnicalDataDescriptionID"]);
			DBHelper.ReadField(out _isForDisplay,row["IsForDisplay"]);
			DBHelper.ReadField(out _footnoteId,row["FootnoteID"]);
			
			string value;
			foreach (LanguageString str in _valueMl) {
				DBHelper.ReadField(out value,row["Value"+str.DbFieldSuffix]);
				str.Text = value;
			}
		}
		#endregion
		#region Store
		/// <summary>
		/// Speichert das Element in eine DataRow
		/// </summary>
		protected override void Store (DataRow row) {
			// Mirrors Load but writes no ID column, which is left to the updater; each language
			// text goes to its suffixed Value column.
			base.Store (row);
			if (row == null) return;
			row["ArticleID"]= DBHelper.WriteField(_articleId);	
			row["TechnicalDataDescriptionID"]= DBHelper.WriteField(_technicalDataDescriptionId);	
			row["IsForDisplay"]= DBHelper.WriteField(_isForDisplay);	
			row["FootnoteID"]= DBHelper.WriteField(_footnoteId);	
			foreach (LanguageString str in _valueMl) {
				row["Value"+str.DbFieldSuffix] = DBHelper.WriteField(str.Text);
			}
		}
		#endregion
		#region TableName
		/// <summary>
		/// Gibt den zu verwendenden Tabellennamen in der Datenbank an
		/// </summary>
		private static string TableName		{
			get {
				return "TechnicalDataValues";
			}
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Load and Store iterate this collection to decide which Value columns they read and
		/// write.
		/// </summary>
		LanguageStringCollection _valueMl = new LanguageStringCollection(true);
		private int _articleId;
		private int _technicalDataDescriptionId;
		/// <summary>
		/// A new object is marked for display unless Load or the setter changes it.
		/// </summary>
		private bool _isForDisplay = true;
		private int _footnoteId;

		#endregion
	
		#region Article
		/// <summary>
		/// Loaded from the DboManager by _articleId on first access and kept for later calls.
		/// </summary>
		private Caldedex.Runtime.DataLayer.Article.Article _article;
		public Caldedex.Runtime.DataLayer.Article.Article Article {
			get {
				if(_article ==  null) {
					_article = 	Host.Current.DboManager.GetArticleByID(_articleId);
				}
				return _article;
			}
		}
		#endregion

		#region TechnicalDataDescription
		private TechnicalDataDescription _technicalDataDescription;
		public TechnicalDataDescription TechnicalDataDescription {
			set {
				// The setter records the ID and replaces the cached description, so the getter
				// returns the newly assigned object.
				_technicalDataDescription = value;
				if(value == null)
					_technicalDataDescriptionId = 0;
				else 
					_technicalDataDescriptionId = value.ID;
			}
			// When nothing is cached, looks the description up by _technicalDataDescriptionId and
			// keeps the result for later calls.
			get {
				if(_technicalDataDescription ==  null) {
					_technicalDataDescription = 	Host.Current.DboManager.GetTechnicalDataDescriptionByID(_technicalDataDescriptionId);
				}
				return _technicalDataDescription;
			}
		}
		#endregion
		
		#region Value
		/// <summary>
		/// The text comes from _valueMl.GetString(), which picks it from the collection's language
		/// entries.
		/// </summary>
		public string Value {
			get {
				return _valueMl.GetString();
			}
		}
		#endregion


		#region Footnote
		private FootnoteTextBlock _footnote;
		public  Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock Footnote
		{
			get
			{
				// Looked up by _footnoteId on first access and then cached.
				if(_footnote == null)
				{
					_footnote = Host.Current.DboManager.GetFootnoteTextBlockByID(_footnoteId);
				}
				return _footnote;
			}
		}
		#endregion
		
		#region Public Properties
		public int ArticleID {
			get {
				return _articleId;
			}
			set {
				_articleId = value;
			}
		}
		

		public int TechnicalDataDescriptionID 		{
			get {
				return _technicalDataDescriptionId;
			}
			set {
				_technicalDataDescriptionId = value;
			}
		}

		/// <summary>
		/// Replacing the collection also changes which language columns Load and Store use.
		/// </summary>
		public LanguageStringCollection ValueMl {
			get {
				return _valueMl;
			}
			set {
				_valueMl = value;
			}
		}

		public int FootnoteID {
			get {
				return _footnoteId;
			}
			set {
				_footnoteId = value;
			}
		}
	
		public bool IsForDisplay {
			get {
				return _isForDisplay;
			}
			set {
				_isForDisplay = value;
			}
		}
		#endregion

		/// <summary>
		/// Neither Load, Store nor CopyFrom touches this property, so it lives only in memory on
		/// this instance.
		/// </summary>
		public int FootnoteIndex { get; set; }

		#region ICloneable Members

		public object Clone() {
			TechnicalDataValue clone = new TechnicalDataValue();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copies the ID, foreign keys, display flag and a clone of the language collection. The
		/// cached Article, description and footnote are not copied, so the copy looks them up again
		/// on first access.
		/// </summary>
		public override void  CopyFrom(object o) {
			base.CopyFrom (o);
			TechnicalDataValue other = o as TechnicalDataValue;
			if (other != null) {
				_id = other.ID;
				_articleId = other._articleId;
				_isForDisplay = other._isForDisplay;
				_technicalDataDescriptionId = other._technicalDataDescriptionId;
				_valueMl = other._valueMl.Clone() as LanguageStringCollection;
				_footnoteId = other._footnoteId;
			}
		}

		#endregion

		#region CompareTo
		/// <summary>
		/// Orders first by the position of each description's group, then by the description's own
		/// position, then by ID. Example: groups at positions 2 and 5 return -3, so this value
		/// sorts first; with equal groups and description positions 4 and 1, the result is 3.
		/// </summary>
		public int CompareTo(object obj) {
			TechnicalDataValue other = obj as TechnicalDataValue;
			TechnicalDataDescription myTdd = this.TechnicalDataDescription;
			TechnicalDataDescription otherTdd = other.TechnicalDataDescription;
			TechnicalDataGroup myTdg = myTdd.TechnicalDataGroup;
			TechnicalDataGroup otherTdg = otherTdd.TechnicalDataGroup;
			if (myTdg.OrderPosition != otherTdg.OrderPosition) return (myTdg.OrderPosition - otherTdg.OrderPosition);
			if (myTdd.OrderPosition != otherTdd.OrderPosition) return (myTdd.OrderPosition - otherTdd.OrderPosition);
			return _id - other.ID;
		}
		#endregion

    }

}
