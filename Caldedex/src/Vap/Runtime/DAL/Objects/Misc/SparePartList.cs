using System;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Objects.Article;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	/// <summary>
	/// Stores information on spare parts for each article.
	/// </summary>
	public class SparePartList : DboBase, IComparable
	{
		/// <summary>
		/// Creates a new empty SparePartList object.
		/// </summary>
		/// <param name="appHost"></param>
		public SparePartList(IVapHost appHost) : base(appHost)
		{
			this.tempMode = TableTempMode.UseReal;
			TitleMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			QuantityMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		/// <summary>
		/// Creates a new empty SparePartList object.
		/// </summary>
		/// <param name="appHost"></param>
		/// <param name="tempMode">Specifies if the temporary tables should be used.
		/// <see cref="TableTempMode"/></param>
		public SparePartList(IVapHost appHost, TableTempMode tempMode) : this(appHost)
		{
			this.tempMode = tempMode;
		}

		/// <summary>
		/// Loads this object from the DB, shadowing the DBOBase method, but allows to specify the ID.
		/// </summary>
		public void Load(int theID)
		{
			DataRow row=AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableNameIntelli, theID));
			Load(row);
		}

		/// <summary>
		/// Loads the object from the DB based on ArticleID and ArticlePartNumber.
		/// </summary>
		public void Load(int articleID, string sparePartArticlePartNumber)
		{
			DataRow row=AppHost.DataQuerier.ExecuteRow(
				string.Format(
					@"SELECT * 
				FROM [{0}] 
				WHERE [ArticleID]={1} 
				AND [SparePartArticlePartNumber]=@PartNumber", TableNameIntelli, articleID),
				AppHost.DataQuerier.CreateParameterCollection(
				AppHost.DataQuerier.CreateParameter("@PartNumber", sparePartArticlePartNumber ?? string.Empty)));
			Load(row);
		}

		/// <summary>
		/// Deletes the current SparePartList object from the DB and clears it (making it empty).
		/// </summary>
		public override void Delete()
		{
			if (!IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]=@ID", TableNameIntelli),
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));
			}
		}

		public override void Store()
		{
			using (var updater=AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open(string.Format("SELECT * FROM [{0}] WHERE ID=@ID", TableNameIntelli), 
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));
				
				var row = updater.CheckGetOrAddNewRow();

				Store(row);

				updater.Update(ref _id, TableNameIntelli);
			}
		}

		#region Properties

		public int ArticleID;

		/// <summary>
		/// The article this object references.
		/// </summary>
		public Article.Article Article
		{
			get { return AppHost.DboManager.GetArticleByID(ArticleID); }
		}


		public string SparePartArticlePartNumber;

		/// <summary>
		/// The spare part article, looked up by SparePartArticlePartNumber.
		/// </summary>
		public Article.Article SparePartArticle
		{
			get { return AppHost.DboManager.GetArticleByPartNumber(SparePartArticlePartNumber, GhostArticleState.Real); }
		}

		public int OrderPosition;

		public LanguageStringCollection TitleMl;
		/// <summary>
		/// Text of the default language.
		/// </summary>
		public string Title { get { return TitleMl.GetString(AppHost.Settings.DefaultLanguage); } }

		public LanguageStringCollection QuantityMl;
		/// <summary>
		/// Text of the default language.
		/// </summary>
		public string Quantity { get { return QuantityMl.GetString(AppHost.Settings.DefaultLanguage); } }

		#endregion

		public override void Load(DataRow row)
		{
			base.Load(row);
			if (row == null)
				return;
			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out ArticleID, row["ArticleID"]);
			DBHelper.ReadField(out SparePartArticlePartNumber, row["SparePartArticlePartNumber"]);
			DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
			foreach (LanguageString lang in TitleMl)
			{
				string v;
				DBHelper.ReadField(out v, row["Title" + lang.DbFieldSuffix]);
				lang.Text = v;
			}
			foreach (LanguageString lang in QuantityMl)
			{
				string v;
				DBHelper.ReadField(out v, row["Quantity" + lang.DbFieldSuffix]);
				lang.Text = v;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;
			row["ArticleID"] = DBHelper.WriteField(ArticleID);
			row["SparePartArticlePartNumber"] = DBHelper.WriteField(SparePartArticlePartNumber);
			row["OrderPosition"] = DBHelper.WriteField(OrderPosition);
			foreach (LanguageString lang in TitleMl)
				row["Title" + lang.DbFieldSuffix] = DBHelper.WriteField(lang.Text);
			foreach (LanguageString lang in QuantityMl)
				row["Quantity" + lang.DbFieldSuffix] = DBHelper.WriteField(lang.Text);
		}

		public enum TableTempMode { UseTemporary, UseReal };

		private TableTempMode tempMode = TableTempMode.UseReal;

		/// <summary>
		/// Checks the member variable 'tempMode' and returns the proper table name for 
		/// temporary or real tables.
		/// </summary>
		private string TableNameIntelli { get { return TableName + TempModeTablePostfix; } }
		/// <summary>
		/// Checks the passed parameter and returns the proper table name for 
		/// temporary or real tables.
		/// </summary>
		private static string GetTableNameIntelli(TableTempMode tempMode)
		{
			return TableName + (tempMode == TableTempMode.UseTemporary ? "_Temporary" : string.Empty);
		}
		private static string TableName { get { return "SparePartsList"; } }
		private string TempModeTablePostfix
		{
			get
			{
				if (tempMode == TableTempMode.UseReal)
					return string.Empty;
				return "_Temporary";
			}
		}

		public int CompareTo(object obj)
		{
			SparePartList o = (SparePartList)obj;
			return this.OrderPosition.CompareTo(o.OrderPosition);
		}

		public string Dump()
		{
			return string.Format("Position: {0}, Art.-Nr. {1}, Bez. '{2}', Menge '{3}'.", OrderPosition, SparePartArticlePartNumber, Title, Quantity);
		}
	}
}
