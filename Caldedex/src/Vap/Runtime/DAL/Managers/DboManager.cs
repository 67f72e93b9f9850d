/*
 * Runs the catalogue's read queries and a few maintenance statements against the database reached
 * through the host's data querier, and turns the returned rows into typed objects such as
 * articles, product groups, refrigerants, documentation files and capacity data. Most methods
 * build a SQL string, bind their arguments as named parameters, execute it through DataQuerier and
 * hand the row or table to the base class loaders LoadObjectFromRow, LoadArrayFromTable or
 * LoadSimpleArrayFromTable. Many calls also pass a DataCacheInformation naming the tables read.
 * The export-oriented article lists first call CopyArticlesForExport to refresh the
 * ArticlesForExport table. A few queries switch between SQL Server and SQLite syntax by checking
 * the querier's type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using System.Text.RegularExpressions;
using Caldedex.Vap.Runtime.DAL.Objects.Documentation;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Caching;

namespace Caldedex.Vap.Runtime.DAL.Managers
{
	/// <summary>
	/// Sealed manager whose only working state is the host: the querier, user settings, logger and
	/// the host's own DboManager are all read through AppHost on each use, so a change on the host
	/// is seen by the next query.
	/// </summary>
	public sealed class DboManager : DboManagerBase
	{
		/// <summary>
		/// Selects which visibility flag a product group query filters on: Internet, Vap and Print
		/// map to IsVisibleInternet, IsVisibleVap and IsVisiblePrintedCatalogue, while All adds no
		/// visibility condition.
		/// </summary>
		public enum VisibleType
		{
			All,
			Internet,
			Vap,
			Print
		};

		/// <summary>
		/// Passes the host to the base class and also keeps it in _appHost, which
		/// GetLinkedLanguages hands to each DocumentationFileLanguage it builds.
		/// </summary>
		public DboManager(IVapHost appHost) : base(appHost)
		{
			_appHost = appHost;
		}

		#region DataBase Query

		#region Attributes
		
		/// <summary>
		/// Read from the host on every access rather than stored here, so the checks against
		/// VapSqliteDataQuerier follow whatever querier the host currently holds.
		/// </summary>
		public IVapDataQuerier DataQuerier
		{
			get 
			{
				return AppHost.DataQuerier;
			}
		}

		/// <summary>
		/// Fills the {LanguageSuffix} marker so one query text can address per-language columns:
		/// English maps to the base column and any other code to the column with an underscore
		/// suffix, for example Name{LanguageSuffix} becomes Name for "en" and Name_de for "de".
		/// </summary>
		private string ReplaceLanguageSuffixPlaceholder(string query)
		{
			string suffix = AppHost.Settings.UserLanguage;

			// The code is lowercased before the comparison, so "EN" or "En" also count as English;
			// a null UserLanguage throws here before any replacement happens.
			if (suffix.ToLower() == "en")
				suffix = string.Empty;
			else
				suffix = "_" + suffix;

			// Every occurrence of the marker is replaced; a query without the marker comes back
			// unchanged.
			return    (query).Replace("{LanguageSuffix}", suffix);
		}
		
		#endregion

		#region Common

		
		/// <summary>
		/// Removes every row of the named table in one statement. The name becomes part of the SQL
		/// text itself, so it must be a bare table name rather than a value.
		/// </summary>
		public void ClearTable(string tableName)
		{
			string query = "DELETE FROM " + tableName;	
			DataQuerier.ExecuteNonQuery(query);
		}

		/// <summary>
		/// Returns the largest OrderPosition in the table, for callers placing a new row after the
		/// existing ones. MAX yields NULL for an empty table, so the result then depends on how
		/// ConvertHelper.ToInt32 converts that value.
		/// </summary>
		public int GetHighestOrderPosition(string tableName)
		{
			string query = "SELECT MAX(OrderPosition) FROM " + tableName;
			object value = DataQuerier.ExecuteValue(query);
			return ConvertHelper.ToInt32(value);
		}

		#endregion
		
		#region Accessory
		
		/// <summary>
		/// Gets all Accessories for the given Article's ID.
		/// </summary>
		/// <param name="articleID">The <see cref="Article"/> ID.</param>
		/// <returns>All Accessories associated with the given Article.</returns>
		public Accessory[] GetAccessoriesByArticleID(int articleID)
		{
			// The join to AccessoryTextBlocks serves the sort: only Accessories columns are
			// selected, ordered by the text block's OrderPosition, so an article's accessories
			// appear in text block order. An accessory whose AccessoryTextBlockID has no matching
			// text block is left out by the inner join.
			string query =  
				@"SELECT     
		                Accessories.*
	                FROM         
		                Accessories 
	                    INNER JOIN
                        AccessoryTextBlocks ON 
	                    Accessories.AccessoryTextBlockID = AccessoryTextBlocks.ID
	                WHERE 
		                ArticleID = @ArticleID
	                ORDER BY 
		            AccessoryTextBlocks.OrderPosition";

			return LoadArrayFromTable<Accessory>(DataQuerier.ExecuteTable(query, 
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ArticleID", articleID)),
                    new DataCacheInformation("Accessories")));
		}

		public Accessory GetAccessoryByID(int id)
		{
			string query =  
				@"SELECT * FROM Accessories WHERE ID=@ID";
			
			return LoadObjectFromRow<Accessory>(DataQuerier.ExecuteRow(query, 
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ID", id)),
                    new DataCacheInformation("Accessories")));
		}

		/// <summary>
		/// Finds the accessory row for one article and text block pair; both IDs are bound as
		/// parameters and must match together.
		/// </summary>
		public Accessory GetAccessoryByArticleIDAndAccessoryTextBlockID(int articleID, int accessoryTextBlockID)
		{
			string query =  
				@"SELECT * FROM Accessories WHERE ArticleID=@ArticleID AND AccessoryTextBlockID=@AccessoryTextBlockID";
			
			return LoadObjectFromRow<Accessory>(DataQuerier.ExecuteRow(query, 
				DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID),
				DataQuerier.CreateParameter("@AccessoryTextBlockID", accessoryTextBlockID)),
                new DataCacheInformation("Accessories")));
		}

		#endregion

		#region AccessoryTextBlock

		public AccessoryTextBlock GetAccessoryTextBlockByID(int id)
		{
			string query =  
				@"SELECT * FROM AccessoryTextBlocks WHERE ID=@ID";
			
			return LoadObjectFromRow<AccessoryTextBlock>(DataQuerier.ExecuteRow(query, 
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ID", id)),
                    new DataCacheInformation("AccessoryTextBlocks")));
		}

		#endregion

		#region Article

		/// <summary>
		/// Plain key lookup; unlike GetArticleByDescription1 it applies neither the ghost nor the
		/// visibility filter, so ghost and hidden articles are returned as well.
		/// </summary>
		public Article GetArticleByID(int id)
		{
			string query = "SELECT * FROM Articles WHERE ID = @ID";
			return LoadObjectFromRow<Article>(
                DataQuerier.ExecuteRow(query, DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ID", id)),
					new DataCacheInformation("Articles")));
		}

		/// <summary>
		/// Finds a non-ghost, visible article by its Description1. Without a revision the newest
		/// one is taken: rows are sorted by RevisionKey descending and cut to one row with TOP 1 on
		/// SQL Server or LIMIT 1 on SQLite. With a revision, RevisionKey must match exactly.
		/// </summary>
		public Article GetArticleByDescription1(string description1, string revision)
		{
			string queryMSSQL =
			@"SELECT TOP 1 * FROM Articles WHERE (GhostPointerToArticleID IS NULL OR GhostPointerToArticleID <= 0) AND " + Article.VisibilitySql + @" AND Description1=@Description1 ORDER BY RevisionKey DESC";
			string querySqLite = "SELECT * FROM Articles WHERE (GhostPointerToArticleID IS NULL OR GhostPointerToArticleID <= 0) AND " + Article.VisibilitySql + @" AND Description1=@Description1 ORDER BY RevisionKey DESC LIMIT 1";
			// The revision variant has neither TOP nor LIMIT and is used for both databases; it
			// relies on the Description1 and RevisionKey pair picking out the intended row.
			string queryWithRevKeyMSSql =
			@"SELECT * FROM Articles WHERE (GhostPointerToArticleID IS NULL OR GhostPointerToArticleID <= 0) AND " + Article.VisibilitySql + @" AND Description1=@Description1 AND RevisionKey=@RevisionKey";

			string query;

			// Null and empty revisions are treated alike. Example: with revisions "A" and "B"
			// stored for the same description and no revision given, the descending sort puts "B"
			// first and that row is loaded.
			if (string.IsNullOrEmpty(revision))
				query = DataQuerier is VapSqliteDataQuerier ? querySqLite : queryMSSQL;
			else
				query = queryWithRevKeyMSSql;

			// @RevisionKey is bound in every case, also when the chosen query does not reference
			// it.
			return LoadObjectFromRow<Article>(
                DataQuerier.ExecuteRow(query,
				DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@Description1", description1),
					DataQuerier.CreateParameter("@RevisionKey", revision)),
					new DataCacheInformation("Articles")));
		}

		/// <summary>
		/// Articles linked to one motor through the VapMotorsArticles join table; the IN subquery
		/// yields each article once even when several link rows exist, and no visibility or ghost
		/// filter applies.
		/// </summary>
		public Article[] GetArticlesByVapMotorID(int vapMotorID)
		{
			string query = 
				@"SELECT * FROM Articles
	                    WHERE ID IN
	                    (
		                    SELECT ArticleID
		                    FROM VapMotorsArticles
		                    WHERE VapMotorID=@VapMotorID
	                    )";
			
			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@VapMotorID", vapMotorID)),
                    new DataCacheInformation("Articles")));
		}

		/// <summary>
		/// Matches articles by exact category and exact size; the query has no ORDER BY, so the row
		/// order is left to the database.
		/// </summary>
		public Article[] GetArticlesByArticleSizeAndCategoryID(string size, int categoryID, VisibleType type)
		{
			string query = 
				@"SELECT * FROM Articles WHERE ArticleCategoryID = @ArticleCategoryID AND Size = @Size ";
			
			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
                DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleCategoryID", categoryID),
					DataQuerier.CreateParameter("@Size", size)),
					new DataCacheInformation("Articles")));
		}
		/// <summary>
		/// Narrows the size and category lookup by stroke volume. A value of zero or below means no
		/// volume filter and delegates straight to GetArticlesByArticleSizeAndCategoryID.
		/// </summary>
		public Article[] GetArticlesByArticleSizeAndCategoryIDAndStrokeVolume(string size, int categoryID, decimal strokeVolume, VisibleType type)
		{
			if (strokeVolume <= 0)
				return GetArticlesByArticleSizeAndCategoryID(size, categoryID, type);

			// One value is compared with two columns, so an article qualifies whether the figure
			// was stored as StrokeVolume or StrokeVolumeCCM; for 12.5, an article with
			// StrokeVolume 12.5 or with StrokeVolumeCCM 12.5 is returned.
			string query = 
				@"SELECT * FROM Articles 
                    WHERE ArticleCategoryID = @ArticleCategoryID AND 
                    Size = @Size AND 
                    ( StrokeVolume = @StrokeVolume OR StrokeVolumeCCM = @StrokeVolume)";

			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
				DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleCategoryID", categoryID),
					DataQuerier.CreateParameter("@Size", size),
					DataQuerier.CreateParameter("@StrokeVolume", strokeVolume)),
					new DataCacheInformation("Articles")));
		}

		/// <summary>
		/// Replaces each article with its EffectiveGhostLinkedArticle, keeping length and order. A
		/// null or empty array is returned unchanged; a null element would throw when its property
		/// is read.
		/// </summary>
		public static Article[] ResolveGhostLinks(Article[] articlesWithGhostLinks)
		{
			if (articlesWithGhostLinks == null || articlesWithGhostLinks.Length == 0)
				return articlesWithGhostLinks;

			ArrayList resolvedArticles = new ArrayList(articlesWithGhostLinks.Length);
			foreach (Article article in articlesWithGhostLinks)
			{
				resolvedArticles.Add(article.EffectiveGhostLinkedArticle);
			}
			return (Article[])resolvedArticles.ToArray(typeof(Article));
		}

		/// <summary>
		/// Visible articles of one product group sorted by Description1; ghost rows are returned as
		/// stored, without the link resolution that GetArticlesByProductGroupObjectID performs.
		/// </summary>
		public Article[] GetArticlesByProductGroupID(int productGroupID)
		{
			string query = 
				@"SELECT * 
                    FROM Articles 
                    WHERE 
                    " + Article.VisibilitySql + @" AND
                    ProductGroupID = @ProductGroupID 
                    ORDER BY Description1";

			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ProductGroupID", productGroupID)),
                    new DataCacheInformation("Articles")));
		}

		/// <summary>
		/// Resolves the group by its ObjectID first, then loads its visible articles and swaps each
		/// for its EffectiveGhostLinkedArticle. Blank or whitespace IDs and unknown groups yield an
		/// empty array rather than null.
		/// </summary>
		public Article[] GetArticlesByProductGroupObjectID(string productGroupObjectID)
		{
            if (string.IsNullOrWhiteSpace(productGroupObjectID))
                return new Article[] { };

            ProductGroup group=GetProductGroupByObjectID(productGroupObjectID);

            if (group == null)
                return new Article[] { };

			// Listing both tables joins each article to its group; SELECT * therefore returns
			// ProductGroups columns alongside the article columns.
			string query = 
				@"SELECT * FROM Articles, ProductGroups 
                    WHERE Articles.ProductGroupID = ProductGroups.ID 
                    AND ProductGroups.ID = @ProductGroupID 
                    AND " + Article.VisibilitySql + @"
                    ORDER BY Description1";

		    var articles = LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query, 
                                                DataQuerier.CreateParameterCollection(
                                                    DataQuerier.CreateParameter("@ProductGroupID", group.ID)),
                                                    new DataCacheInformation("Articles")));

		    // A null from the loader is passed on as null, while a loaded array, even an empty
		    // one, goes through the ghost resolution.
		    if (articles == null)
		        return null;

            return articles.Select(article => article.EffectiveGhostLinkedArticle).ToArray();
		}


		/// <summary>
		/// Substring search: the term is wrapped in % on the database side with SQL Server string
		/// concatenation, and a row matches if PartNumber, Description1 or FreeText contains it.
		/// Example: "12" matches the part number "AB123". Wildcard characters inside the term keep
		/// their LIKE meaning.
		/// </summary>
		public Article[] GetArticlesBySearchTerm(string term)
		{
			string query = 
				@"SELECT * FROM Articles WHERE
		            PartNumber LIKE '%' + @SearchText + '%' OR 
                    Description1 LIKE '%' + @SearchText + '%' OR 
                    FreeText LIKE '%' + @SearchText + '%'
		            ORDER BY OrderPosition, Description1, PartNumber";

			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@SearchText", term)),
                    new DataCacheInformation("Articles")));
		}
		
		/// <summary>
		/// Visible articles of one group with exactly the given size, ordered by OrderPosition,
		/// then Description1, then PartNumber so ties still come back in a fixed order.
		/// </summary>
		public Article[] GetArticlesByArticleSizeAndProductGroup(int productGroupID, string size)
		{
			string query = 
				@"SELECT * FROM Articles 
                    WHERE " + Article.VisibilitySql + @" AND
                    ProductGroupID=@ProductGroupID AND 
                    Size=@ArticleSize 
                    ORDER BY OrderPosition, Description1, PartNumber";

			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query, 
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ProductGroupID", productGroupID),
                    DataQuerier.CreateParameter("@ArticleSize", size)),
                    new DataCacheInformation("Articles")));
		}

        /// <summary>
        /// The same exact size match and ordering as above, but across all product groups.
        /// </summary>
        public Article[] GetArticlesByArticleSize(string size)
        {
            string query =
                @"SELECT * FROM Articles 
                    WHERE " + Article.VisibilitySql + @" AND
                    Size=@ArticleSize 
                    ORDER BY OrderPosition, Description1, PartNumber";

            return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ArticleSize", size)),
                    new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Prefix match on Size: "%" is appended in C#, so "CS" finds "CS.65" and "CS-75", and an
        /// empty string matches every visible article.
        /// </summary>
        public Article[] GetArticlesByArticleSizeExt(string modelOrSize)
        {
            string query =
                @"SELECT * FROM Articles 
                        WHERE " + Article.VisibilitySql + @" AND
                        Size LIKE @ModelOrSize
                        ORDER BY OrderPosition, Description1, PartNumber";

            return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query,
                    DataQuerier.CreateParameterCollection(
                        DataQuerier.CreateParameter("@ModelOrSize", modelOrSize + "%")),
                    new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Real finds the non-ghost article with this part number. Any other state finds a
        /// ghost article, that is, one with GhostPointerToArticleID &gt; 0.
        /// </summary>
        public Article GetArticleByPartNumber(string partNumber, GhostArticleState ghostArticleState)
        {
            string query;

            if (ghostArticleState == GhostArticleState.Real)
            {
                query = @"SELECT * 
					FROM Articles 
					WHERE PartNumber=@PartNumber
					AND (GhostPointerToArticleID IS NULL OR GhostPointerToArticleID<=0)";
            }
            else
            {
                query =
                    @"SELECT * 
					FROM Articles 
					WHERE PartNumber=@PartNumber
					AND (GhostPointerToArticleID>0)";
            }

			// No cache information is passed here, unlike the other single-article lookups, and
			// the ghost condition is the only filter besides the part number; visibility is not
			// checked.
			return LoadObjectFromRow<Article>(
                DataQuerier.ExecuteRow(query,
                DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@PartNumber", partNumber))));
		}

		/// <summary>
		/// Every article row, with no visibility, ghost or ordering condition and no cache
		/// information; RecalcAllCalculatedTechnicalDataValues walks this whole set.
		/// </summary>
		public Article[] GetAllArticles()
		{
			string query = "SELECT * FROM Articles";
			return LoadArrayFromTable<Article>(DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection()));
		}

		/// <summary>
		/// Refreshes ArticlesForExport before running the GetAllArticlesForInternet stored
		/// procedure. Rows that load as empty are skipped, and the method returns null both for a
		/// missing table and for no usable rows, never an empty array.
		/// </summary>
		public Article[] GetAllArticlesForInternet()
		{
			CopyArticlesForExport();

			// String.Format with no arguments returns the text unchanged, so the call simply
			// executes the procedure.
			DataTable dataTable = DataQuerier.ExecuteTable(
				String.Format("EXECUTE GetAllArticlesForInternet"));

			if (dataTable == null)
				return null;

			ArrayList articles = new ArrayList(dataTable.Rows.Count);

			foreach (DataRow dataRow in dataTable.Rows)
			{
				Article article = new Article(AppHost);
				article.Load(dataRow);

				if (!article.IsEmpty)
					articles.Add(article);
			}

			if (articles.Count == 0)
				return null;
			else
				return (Article[]) articles.ToArray(typeof(Article));
		}

		/// <summary>
		/// Same pattern as GetAllArticlesForInternet with the printed catalogue procedure; the
		/// refresh is requested through AppHost.DboManager rather than on this instance, and each
		/// read of the property repeats both the refresh and the query.
		/// </summary>
		public Article[] AllArticlesForPrintedCatalogue
		{
			get
			{
				AppHost.DboManager.CopyArticlesForExport();

				DataTable dataTable =
					DataQuerier.ExecuteTable(String.Format("EXECUTE GetAllArticlesForPrintedCatalogue"));

				if (dataTable == null)
					return null;

				ArrayList articles = new ArrayList(dataTable.Rows.Count);

				foreach (DataRow dataRow in dataTable.Rows)
				{
					Article article = new Article(AppHost);
					article.Load(dataRow);

					if (!article.IsEmpty)
						articles.Add(article);
				}

				if (articles.Count > 0)
					return (Article[]) articles.ToArray(typeof(Article));

				return null;
			}
		}

		/// <summary>
		/// Synchronises ArticlesForExport with the released state of Articles in one batch of four
		/// statements. An article counts as released when LastReleasedAt is set and it was either
		/// never modified, modified no later than the release, or modified less than ten seconds
		/// after it. Articles edited after their last release are left out, so their previous
		/// export copy stays in place.
		/// </summary>
		public void CopyArticlesForExport()
		{
			// Worked case for the release test: released at 10:00:00 and modified at 10:00:08
			// passes, because DATEADD gives 10:00:10, which is later than the modification;
			// modified at 10:00:15 fails, and the first three statements skip that article.
			string query = 
				@"DELETE FROM ArticlesForExport
                WHERE ID IN
                (
	                SELECT ID FROM Articles WHERE
            			
		                (			
		                IsVisibleInternet=1 OR
		                IsVisiblePrintedCatalogue=1 OR
		                IsVisibleVap=1 
		                )

		                AND 
            	
		                (LastReleasedAt IS NOT NULL) AND
            	
		                (
			                (LastReleasedAt>=LastModifiedAt) OR
            	
			                (DATEADD(ss,+10,LastReleasedAt)>LastModifiedAt) OR
            	
			                LastModifiedAt IS NULL
		                )
                )
                INSERT INTO ArticlesForExport
                SELECT * FROM Articles source WHERE source.ID IN
                (
	                SELECT ID FROM Articles WHERE

		                (			
		                IsVisibleInternet=1 OR
		                IsVisiblePrintedCatalogue=1 OR
		                IsVisibleVap=1 
		                )

		                AND 
            	
		                (LastReleasedAt IS NOT NULL) AND
            	
		                (
			                (LastReleasedAt>=LastModifiedAt) OR
            	
			                (DATEADD(ss,+10,LastReleasedAt)>LastModifiedAt) OR
            	
			                LastModifiedAt IS NULL
		                )
                ) ORDER BY OrderPosition, Description1, PartNumber
                -- Delete the ones no more present or set inactive.
                DELETE FROM ArticlesForExport
                WHERE ID IN
                (
	                SELECT ID FROM Articles WHERE
            			
		                (			
		                IsVisibleInternet=0 AND
		                IsVisiblePrintedCatalogue=0 AND
		                IsVisibleVap=0
		                )

		                AND
            	
		                (LastReleasedAt IS NOT NULL) AND
            	
		                (
			                (LastReleasedAt>=LastModifiedAt) OR
            	
			                (DATEADD(ss,+10,LastReleasedAt)>LastModifiedAt) OR
            	
			                LastModifiedAt IS NULL
		                )
                )
                -- Delete the ones no more present or set inactive.
                DELETE FROM ArticlesForExport
                WHERE NOT ID IN
                (
	                SELECT ID FROM Articles 
                )";
			// Order matters: the first DELETE removes the old copies of released visible articles
			// so the INSERT of SELECT * does not duplicate them, the third removes released
			// articles now hidden on all three channels, and the last removes rows whose ID no
			// longer exists in Articles. The INSERT needs ArticlesForExport to share the column
			// layout of Articles.
			DataQuerier.ExecuteNonQuery(query);
		}

		/// <summary>
		/// Refreshes the export table and then reads the visible articles from ArticlesForExport
		/// rather than Articles, so edits made after the last release are not seen;
		/// GetAllArticlesForVap reads Articles directly without any refresh.
		/// </summary>
		public Article[] AllArticlesForVap
		{
			get
			{
				CopyArticlesForExport();

				return LoadArrayFromTable<Article>(
					DataQuerier.ExecuteTable("SELECT * FROM ArticlesForExport WHERE " + Article.VisibilitySql));
			}
		}
			
		/// <summary>
		/// Runs the GetProductGroupArticles procedure with the group ID formatted into the
		/// statement text; a null group throws when its ID is read. Empty rows are skipped and an
		/// empty result is reported as null.
		/// </summary>
		public Article[] GetProductGroupArticles(ProductGroup group)
		{
			DataTable dataTable = DataQuerier.ExecuteTable(
				String.Format(
				@"EXECUTE GetProductGroupArticles 
				@ProductGroupID={0}", group.ID));

			if (dataTable == null)
				return null;

			ArrayList articles = new ArrayList(dataTable.Rows.Count);

			foreach (DataRow dataRow in dataTable.Rows)
			{
				Article article = new Article(AppHost);
				article.Load(dataRow);

				if (!article.IsEmpty)
					articles.Add(article);
			}

			if (articles.Count == 0)
				return null;
			else
				return (Article[]) articles.ToArray(typeof(Article));
		}

		/// <summary>
		/// Each read runs the GetNewImportedArticles procedure again, with no refresh of the export
		/// table first; null on a missing table or when no non-empty article loads.
		/// </summary>
		public Article[] NewImportedArticles
		{
			get
			{
				DataTable dataTable =   DataQuerier.ExecuteTable(
					String.Format("EXECUTE GetNewImportedArticles"));

				if (dataTable == null)
					return null;

				ArrayList articles = new ArrayList(dataTable.Rows.Count);

				foreach (DataRow dataRow in dataTable.Rows)
				{
					Article article = new Article(AppHost);
					article.Load(dataRow);

					if (!article.IsEmpty)
						articles.Add(article);
				}

				if (articles.Count == 0)
					return null;
				else
					return (Article[]) articles.ToArray(typeof(Article));
			}
		}

		/// <summary>
		/// The caller supplies the whole LIKE pattern, including any % or _ wildcards; nothing is
		/// added here. Example: "CS%" finds descriptions starting with CS. Empty rows are skipped
		/// and no match gives null.
		/// </summary>
		public Article[] GetArticlesByDescription1Wildcard(string description1Wildcard)
		{
			DataTable dataTable = DataQuerier.ExecuteTable(
				"SELECT * FROM " + Article.TableName + " WHERE Description1 LIKE @Description1Wildcard",
				DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@Description1Wildcard", description1Wildcard)));

			if (dataTable == null)
				return null;

			ArrayList articles = new ArrayList(dataTable.Rows.Count);

			foreach (DataRow dataRow in dataTable.Rows)
			{
				Article article = new Article(AppHost);
				article.Load(dataRow);

				if (!article.IsEmpty)
					articles.Add(article);
			}

			if (articles.Count == 0)
				return null;
			else
				return (Article[]) articles.ToArray(typeof(Article));
		}
		
		/// <summary>
		/// Articles returned by the GetArticlesToRelease procedure, collected into a generic list;
		/// empty rows are skipped and null stands for no result.
		/// </summary>
		public Article[] ArticlesToRelease
		{
			get
			{
				DataTable dataTable = DataQuerier.ExecuteTable(
					String.Format("EXECUTE GetArticlesToRelease"));

				if (dataTable == null)
					return null;

				List<Article> articles = new List<Article>();

				foreach (DataRow dataRow in dataTable.Rows)
				{
					Article article = new Article(AppHost);
					article.Load(dataRow);

					if (!article.IsEmpty)
						articles.Add(article);
				}

				if (articles.Count == 0)
					return null;
				else
					return articles.ToArray();
			}
		}

		/// <summary>
		/// Recomputes calculated technical data for every article in the table, logging the total
		/// and then one numbered line per article. Articles are processed one after another in the
		/// loaded order; an exception from one article's recalculation leaves the loop and the
		/// later articles unprocessed. A null article list does nothing and logs nothing.
		/// </summary>
		public void RecalcAllCalculatedTechnicalDataValues()
		{
			Article[] articles = AppHost.DboManager.GetAllArticles();

			if (articles != null)
			{
				AppHost.Loggger.LogInfo(string.Format("Calculating technical data values for {0} articles...", articles.Length));
				
				// The counter starts at 1 so log lines read "1.", "2." and so on; the article
				// itself appears through its ToString.
				int cnt=1;
				foreach (Article article in articles)
				{
					AppHost.Loggger.LogInfo(string.Format("{0}. Calculating technical data values for article '{1}'.", cnt, article));
					article.RecalcCalculatedTechnicalDataValues();
					cnt++;
				}
			}
		}
		
		#endregion

		#region ArticleCategory

		public ArticleCategory GetArticleCategoryByID(int id)
		{
			string query = "SELECT * FROM ArticleCategories WHERE ID = @ID";

			return LoadObjectFromRow<ArticleCategory>(
                DataQuerier.ExecuteRow(query, DataQuerier.CreateParameterCollection(
                DataQuerier.CreateParameter("@ID", id)),
                new DataCacheInformation("ArticleCategories")));
		}

		/// <summary>
		/// Sorted by OrderPosition, then default category before the others (the DESC keyword sits
		/// on the next line of the string but still applies to IsDefaultCategory), then by Name_de.
		/// </summary>
		public ArticleCategory[] GetAllArticleCategories()
		{
			string query = 
				@"SELECT * FROM ArticleCategories 
                    ORDER BY OrderPosition, IsDefaultCategory 
                    DESC, Name_de";

			return LoadArrayFromTable<ArticleCategory>(DataQuerier.ExecuteTable(query, 
                    new DataCacheInformation("ArticleCategories")));
		}

		/// <summary>
		/// Categories used by at least one article of the group; the IN subquery removes
		/// duplicates, and hidden and ghost articles also count since no visibility filter applies.
		/// </summary>
		public ArticleCategory[] GetDistinctArticleCategoriesByProductGroupID(int productGroupID)
		{
			string query = 
				@"SELECT * 
				    FROM ArticleCategories 
				    WHERE ID IN
				    (
					    SELECT ArticleCategoryID
					    FROM Articles
					    WHERE ProductGroupID=@ProductGroupID
				    )
				    ORDER BY OrderPosition, IsDefaultCategory DESC, Name_de";

			return LoadArrayFromTable<ArticleCategory>(DataQuerier.ExecuteTable(query, 
                DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ProductGroupID", productGroupID)),
                new DataCacheInformation("ArticleCategories")));
		}

		#endregion

		#region ArticleType

		public ArticleType GetArticleTypeByID(int id)
		{
			string query = "SELECT * FROM ArticleTypes WHERE ID= @ID";
			return LoadObjectFromRow<ArticleType>(
                DataQuerier.ExecuteRow(query, DataQuerier.CreateParameterCollection(
                DataQuerier.CreateParameter("@ID", id)),
                new DataCacheInformation("ArticleTypes")));
		}

		/// <summary>
		/// Looks up by the Type column rather than by the primary key ID.
		/// </summary>
		public ArticleType GetArticleTypeByType(int type)
		{
			string query = "SELECT * FROM ArticleTypes WHERE Type= @Type";
			return LoadObjectFromRow<ArticleType>(DataQuerier.ExecuteRow(
                query, DataQuerier.CreateParameterCollection(
                DataQuerier.CreateParameter("@Type", type)),
                new DataCacheInformation("ArticleTypes")));
		}

		
		public ArticleType[] GetAllArticleTypes()
		{
			string query = "SELECT * FROM ArticleTypes ORDER BY Type";
			return LoadArrayFromTable<ArticleType>(DataQuerier.ExecuteTable(query, 
                    new DataCacheInformation("ArticleTypes")));
		}

		#endregion

		#region ArticleSize

		/// <summary>
		/// One entry per distinct Size, ProductGroupID and ArticleCategoryID among the group's
		/// visible articles, ranked by the smallest OrderPosition in each. Example: size "A" with
		/// articles at positions 5 and 2 and size "B" at position 3 give A (2) before B (3). No
		/// cache information is passed.
		/// </summary>
		public ArticleSize[] GetArticleSizesByProductGroupID(int productGroupID)
		{
			string query =
				@"SELECT Size, ProductGroupID, ArticleCategoryID
	                FROM 
	                (
		                SELECT 
			                Size, ProductGroupID, ArticleCategoryID, MIN(OrderPosition) AS NewOrderPosition
		                FROM 
			                Articles
		                WHERE
                            " + Article.VisibilitySql + @" AND
			                ProductGroupID=@ProductGroupID
		                GROUP BY 
			                Size,ProductGroupID, ArticleCategoryID
	                ) as x
	                ORDER BY NewOrderPosition";
			return LoadArrayFromTable<ArticleSize>(
                DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ProductGroupID", productGroupID))));
		}
		
		/// <summary>
		/// Same grouping and MIN(OrderPosition) ranking as GetArticleSizesByProductGroupID,
		/// restricted to one article category.
		/// </summary>
		public ArticleSize[] GetDistinctArticleSizesByProductGroupIDAndArticleCategoryID(int productGroupID, int articleCategoryID)
		{
			string query = 
				@"SELECT 
                        Size,ProductGroupID,ArticleCategoryID
                    FROM 
                    (
                        SELECT 
                            Size, ProductGroupID, ArticleCategoryID, MIN(OrderPosition) AS NewOrderPosition
                        FROM 
                            Articles
                        WHERE 
                            ProductGroupID=@ProductGroupID AND
                            ArticleCategoryID=@ArticleCategoryID AND
                            " + Article.VisibilitySql + @"
                        GROUP BY 
                            Size,ProductGroupID, ArticleCategoryID
                    ) as x
                    ORDER BY NewOrderPosition";

			return LoadArrayFromTable<ArticleSize>(
                    DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ProductGroupID", productGroupID),
					DataQuerier.CreateParameter("@ArticleCategoryID", articleCategoryID))));
		}


		#endregion

		#region CertificationType

		/// <summary>
		/// Certification types an article holds for one refrigerant named by its Ashrae code: the
		/// subquery joins Certifications to VapRefrigerants on RefrigerantID and keeps the
		/// certification IDs for that article and refrigerant, and the outer query returns each
		/// matching type once.
		/// </summary>
		public CertificationType[] GetCertificationTypesByArticleIDAndRefrigerantAshrae(int articleID, string ashrae)
		{

			string query = 
				@"SELECT * 
	                FROM CertificationTypes
	                WHERE ID IN
	                (
		                SELECT CertificationID
		                FROM Certifications,VapRefrigerants
		                WHERE RefrigerantID = VapRefrigerants.ID
                        AND ArticleID = @ArticleID
		                AND VapRefrigerants.Ashrae = @Ashrae
	                )";

			return LoadArrayFromTable<CertificationType>(DataQuerier.ExecuteTable(query,
                DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleID", articleID),
					DataQuerier.CreateParameter("@Ashrae", ashrae))));
		}

		#endregion

		#region DocumentationFile
		public DocumentationFile GetDocumentationFileByID(int id)
		{
			return LoadObjectFromRow<DocumentationFile>(
                    DataQuerier.ExecuteRow(
                    @"SELECT * FROM DocumentationFiles WHERE ID=@ID",
                    DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Global documents are those linked neither to any article through
		/// DocumentationFilesArticles nor to any product group through
		/// DocumentationFilesProductGroups.
		/// </summary>
		public DocumentationFile[] GetGlobalDocumentationFiles()
		{
			return LoadArrayFromTable<DocumentationFile>(
				DataQuerier.ExecuteTable(
					@"SELECT * FROM DocumentationFiles WHERE
	                    NOT ID IN
	                    (
		                    SELECT 
			                    DocumentationFileID 
		                    FROM
			                    DocumentationFilesArticles
	                    )
	                    AND
	                    NOT ID IN
	                    (
		                    SELECT 
			                    DocumentationFileID 
		                    FROM
			                    DocumentationFilesProductGroups
	                    )"));
		}

        /// <summary>
        /// Searches the name column of the current user language: the placeholder is resolved
        /// first, so the filter reads DocumentationFiles.Name_de for "de" and
        /// DocumentationFiles.Name for English. The inner join keeps only files whose
        /// DocumentationTypeID matches a DocumentationTypes row.
        /// </summary>
        public DocumentationFile[] GetDocumentationFilesBySearchText(string text)
        {
            var sql = ReplaceLanguageSuffixPlaceholder(
                @"SELECT DocumentationFiles.* FROM DocumentationFiles INNER JOIN DocumentationTypes ON DocumentationFiles.DocumentationTypeID = DocumentationTypes.ID 
                WHERE DocumentationFiles.Name{LanguageSuffix} LIKE '%' + @SearchText + '%' ");

			return LoadArrayFromTable<DocumentationFile>(
                DataQuerier.ExecuteTable(sql, DataQuerier.CreateParameterCollection(
                        DataQuerier.CreateParameter("@SearchText", text, NullBehaviour.IsEmpty))));
        }

		/// <summary>
		/// All documentation files, grouped by type and then ordered by position and document
		/// number.
		/// </summary>
		public DocumentationFile[] GetAllDocumentationFiles()
		{
			return LoadArrayFromTable<DocumentationFile>(
				DataQuerier.ExecuteTable(
					@"SELECT * FROM DocumentationFiles ORDER BY DocumentationTypeID, OrderPosition, DocumentNumber"));
		}
		#endregion
		
		#region DocumentationLanguage
		public DocumentationLanguage GetDocumentationLanguageByID(int id)
		{
			return LoadObjectFromRow<DocumentationLanguage>(
				DataQuerier.ExecuteRow(
                    @"SELECT * FROM DocumentationLanguages WHERE ID= @ID", DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ID", id))));
        }
        #endregion

        #region FootnoteTextBlocks
        public FootnoteTextBlock GetFootnoteTextBlockByID(int id)
		{
			return LoadObjectFromRow<FootnoteTextBlock>(
                DataQuerier.ExecuteRow(
				@"SELECT * FROM FootnoteTextBlocks WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// The enum is cast to int because the Type column is compared with its numeric value.
		/// </summary>
		public FootnoteTextBlock[] GetFootnoteTextBlocksByType(FootnoteTextBlock.TypeEnum type)
		{
			return LoadArrayFromTable<FootnoteTextBlock>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM FootnoteTextBlocks WHERE Type=@Type
				ORDER BY Type", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@Type", (int)type))));
		}
        
		public FootnoteTextBlock[] GetAllFootnoteTextBlocks()
		{
			return LoadArrayFromTable<FootnoteTextBlock>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM FootnoteTextBlocks ORDER BY Type", DataQuerier.CreateParameterCollection()));
		}
		#endregion

		#region TextResourcesType

		public TextResourceType[] GetAllTextResourceTypes()
		{
			return LoadArrayFromTable<TextResourceType>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM TextResourcesTypes", DataQuerier.CreateParameterCollection()));
		}

		public TextResourceType GetTextResourceTypeByObjectID(string objectID)
		{
			return LoadObjectFromRow<TextResourceType>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TextResourcesTypes WHERE ObjectID = @ObjectID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ObjectID", objectID))));
		}
		#endregion
		
		#region TextResources

		public TextResource GetTextResourceByID(int id)
		{
			return LoadObjectFromRow<TextResource>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TextResources WHERE ID = @ID ", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		public TextResource[] GetTextResourcesByTypeID(int typeID)
		{
			return LoadArrayFromTable<TextResource>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM TextResources WHERE TypeID = @TypeID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@TypeID", typeID))));
		}
		#endregion
		
		#region StringResources

		/// <summary>
		/// Looks up by the _ID column; GetStringResourceByObjectID below queries the ID column
		/// instead, so the two methods take different keys.
		/// </summary>
		public StringResource GetStringResourceByID(int id)
		{
			return LoadObjectFromRow<StringResource>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM StringResources WHERE _ID = @ID ", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		public StringResource GetStringResourceByObjectID(int objectID)
		{
			return LoadObjectFromRow<StringResource>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM StringResources WHERE ID = @ID ", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", objectID))));
		}
		
		public StringResource[] GetAllStringResources()
		{
			return LoadArrayFromTable<StringResource>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM StringResources ORDER BY ID", DataQuerier.CreateParameterCollection()));
		}
		#endregion
		
		#region ShipmentVolume

		public ShipmentVolume GetShipmentVolumeByID(int id)
		{
			return LoadObjectFromRow<ShipmentVolume>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM ShipmentVolumes WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}
		/// <summary>
		/// One shipment volume for an article and text block pair, both matched exactly.
		/// </summary>
		public ShipmentVolume GetShipmentVolumeByArticleIDAndShipmentVolumeTextBlockID(int articleID, int shipmentVolumeTextBlockID)
		{
			return LoadObjectFromRow<ShipmentVolume>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM ShipmentVolumes WHERE ArticleID=@ArticleID AND ShipmentVolumeTextBlockID=@ShipmentVolumeTextBlockID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID),
				DataQuerier.CreateParameter("@ShipmentVolumeTextBlockID", shipmentVolumeTextBlockID))));
		}

		/// <summary>
		/// The join to ShipmentVolumeTextBlocks supplies only the sort key, returning the article's
		/// volumes in text block order; volumes without a matching block are left out by the inner
		/// join.
		/// </summary>
		public ShipmentVolume[] GetShipmentVolumesByArticleID(int articleID)
		{
			return LoadArrayFromTable<ShipmentVolume>(
                DataQuerier.ExecuteTable(
				@"SELECT ShipmentVolumes.*
	                FROM ShipmentVolumes INNER JOIN ShipmentVolumeTextBlocks ON ShipmentVolumes.ShipmentVolumeTextBlockID = ShipmentVolumeTextBlocks.ID
	                WHERE ArticleID = @ArticleID
                    ORDER BY ShipmentVolumeTextBlocks.OrderPosition",
                DataQuerier.CreateParameterCollection(
                DataQuerier.CreateParameter("@ArticleID", articleID))));
		}

        #endregion

        #region ShipmentVolumeTextBlock

        public ShipmentVolumeTextBlock GetShipmentVolumeTextBlockByID(int id)
		{
			return LoadObjectFromRow<ShipmentVolumeTextBlock>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM ShipmentVolumeTextBlocks WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Exact, whole-text match on the Text_de column.
		/// </summary>
		public ShipmentVolumeTextBlock GetShipmentVolumeTextBlockByTextDeIntelli(string text_de)
		{
			return LoadObjectFromRow<ShipmentVolumeTextBlock>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM ShipmentVolumeTextBlocks WHERE Text_de = @Text_de", 
					DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@Text_de", text_de))));
		}

		#endregion

		#region User

		public User GetUserByID(int id)
		{
			return LoadObjectFromRow<User>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM Users WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Exact match on LoginName; whether case matters depends on the database collation.
		/// </summary>
		public User GetUserByLoginName(string loginName)
		{
			return LoadObjectFromRow<User>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM Users WHERE LoginName=@LoginName", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@LoginName", loginName))));
		}

		/// <summary>
		/// Both LoginName and Password must equal the stored values for a row to come back; only
		/// the password parameter is built with NullBehaviour.IsEmptyOrDBNull.
		/// </summary>
		public User GetUserByLoginNameAndPassword(string loginName, string password)
		{
			return LoadObjectFromRow<User>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM Users WHERE LoginName=@LoginName AND Password=@Password", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@LoginName", loginName),
				DataQuerier.CreateParameter("@Password", password, NullBehaviour.IsEmptyOrDBNull))));
		}
		
		#endregion

		#region InterfaceType
		public InterfaceType[] GetAllInterfaceTypes()
		{
			return LoadArrayFromTable<InterfaceType>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM InterfaceTypes ORDER BY OrderPosition"));
		}

		public InterfaceType GetInterfaceTypeByID(int id)
		{
			return LoadObjectFromRow<InterfaceType>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM InterfaceTypes WHERE ID= @ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}
		
		public InterfaceType GetInterfaceTypeByShortcut(string shortcut)
		{
			return LoadObjectFromRow<InterfaceType>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM InterfaceTypes WHERE Shortcut= @Shortcut", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@Shortcut", shortcut))));
		}

		/// <summary>
		/// Both the shortcut and the Title_de text must match.
		/// </summary>
		public InterfaceType GetInterfaceTypeByShortcutAndTitleDeIntelli(string shortcut, string title)
		{
			return LoadObjectFromRow<InterfaceType>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM InterfaceTypes WHERE Shortcut= @Shortcut AND Title_de = @Title_de", 
					DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@Shortcut", shortcut),
					DataQuerier.CreateParameter("@Title_de", title))));
		}
		#endregion

		#region InterfaceValue

		/// <summary>
		/// Values of one article ordered by their interface type's OrderPosition and then by value
		/// ID, giving a fixed order within each type. SELECT * over the join also returns the
		/// InterfaceTypes columns.
		/// </summary>
		public InterfaceValue[] InterfaceValuesByArticleID(int articleID)
		{
			return LoadArrayFromTable<InterfaceValue>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM InterfaceValues
 	                INNER JOIN
                        InterfaceTypes ON 
		                InterfaceValues.InterfaceTypeID = InterfaceTypes.ID
	                WHERE
		                InterfaceValues.ArticleID = @ArticleID
	                ORDER BY 
		                InterfaceTypes.OrderPosition,
		                InterfaceValues.ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID)),
				new DataCacheInformation("InterfaceValues")));
		}
		#endregion

		#region ProductGroup

		/// <summary>
		/// The product group lookups pass DataCacheUsage.ByType cache information rather than
		/// naming tables.
		/// </summary>
		public ProductGroup[] GetAllProductGroups()
		{
			string query = "SELECT * FROM ProductGroups ORDER BY OrderPosition, Title";
			return LoadArrayFromTable<ProductGroup>(DataQuerier.ExecuteTable(query, new DataCacheInformation(DataCacheUsage.ByType)));
		}
		
		public ProductGroup GetProductGroupByID(int id)
		{
			string query = "SELECT * FROM ProductGroups WHERE ID= @ID";
			return LoadObjectFromRow<ProductGroup>(DataQuerier.ExecuteRow(query, DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ID", id)), 
					new DataCacheInformation(DataCacheUsage.ByType)));
		}

		public ProductGroup GetProductGroupByTitle(string title)
		{
			string query = "SELECT * FROM ProductGroups WHERE Title= @Title";
			return LoadObjectFromRow<ProductGroup>(DataQuerier.ExecuteRow(query, DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@Title", title)), 
					new DataCacheInformation(DataCacheUsage.ByType)));
		}

		public ProductGroup GetProductGroupByObjectID(string objectID)
		{
			string query = "SELECT * FROM ProductGroups WHERE ObjectID= @ObjectID";
			return LoadObjectFromRow<ProductGroup>(DataQuerier.ExecuteRow(query, DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ObjectID", objectID)), 
					new DataCacheInformation(DataCacheUsage.ByType)));
		}

		/// <summary>
		/// Gets all child groups for the given parentID.
		/// </summary>
		/// <param name="parentID">The ID of the parent group.</param>
		/// <returns>All child group for the parent.</returns>
		public ProductGroup[] GetProductGroupsByParentID(int parentID, VisibleType type)
		{
			// Each visibility type adds its flag to the WHERE clause; All, and any other value,
			// falls to the default branch with no visibility condition. Children come back ordered
			// by OrderPosition, then Title.
			string query;

			switch(type)
			{
				case VisibleType.Internet:
					query = "SELECT * FROM ProductGroups WHERE IsVisibleInternet = 1 AND ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;
				case VisibleType.Vap:
					query = "SELECT * FROM ProductGroups WHERE IsVisibleVap = 1 AND ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;
				case VisibleType.Print:
					query = "SELECT * FROM ProductGroups WHERE IsVisiblePrintedCatalogue = 1 AND ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;
				default:
					query = "SELECT * FROM ProductGroups WHERE ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;
			}

			return LoadArrayFromTable<ProductGroup>(
				DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ParentID", parentID)), 
				new DataCacheInformation(DataCacheUsage.ByType)));
		}

		/// <summary>
		/// Root groups are those with ParentID 0 or NULL; this one keeps only Internet-visible ones
		/// and passes no cache information, unlike the ByType lookups above.
		/// </summary>
		public ProductGroup[] GetProductGroupsVisibleRootInternet()
		{
			string query = 
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR
		                ParentID IS NULL) AND
		                IsVisibleInternet=1
	                ORDER BY 
		                OrderPosition,
		                Title";

			return LoadArrayFromTable<ProductGroup>(DataQuerier.ExecuteTable(query)); 
		}

		/// <summary>
		/// Same root test as GetProductGroupsVisibleRootInternet, using the VAP visibility flag.
		/// </summary>
		public ProductGroup[] GetProductGroupsRootVisibleVap()
		{
			string query = 
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR
		                ParentID IS NULL) AND
		                IsVisibleVap=1
	                ORDER BY 
		                OrderPosition,
		                Title";

			return LoadArrayFromTable<ProductGroup>(DataQuerier.ExecuteTable(query)); 
		}

		/// <summary>
		/// Returns root groups, with ParentID 0 or NULL, that are visible for the given type; All
		/// filters on no visibility.
		/// </summary>
		public ProductGroup[] GetProductGroupsRoot(VisibleType type)
		{
			// The flag condition is inlined from fixed strings only, never from caller input;
			// "1=1" is an always-true condition so the WHERE clause stays valid for All.
			string visibility = type == VisibleType.Vap ? "IsVisibleVap=1"
				: type == VisibleType.Print ? "IsVisiblePrintedCatalogue=1"
				: type == VisibleType.Internet ? "IsVisibleInternet=1"
				: "1=1";
			string query = 
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR ParentID IS NULL) AND
		                " + visibility + @"
	                ORDER BY 
		                OrderPosition,
		                Title";

			return LoadArrayFromTable<ProductGroup>(DataQuerier.ExecuteTable(query));
		}

		/// <summary>
		/// Root groups whose ArticleType column equals the given number, with no visibility
		/// condition.
		/// </summary>
		public ProductGroup[] GetProductGroupsRootByArticleType(VisibleType type, int articleType)
		{
			string query = 
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR ParentID IS NULL) AND
                        ArticleType = @ArticleType
	                ORDER BY 
		                OrderPosition,
		                Title";

			return LoadArrayFromTable<ProductGroup>(
                    DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ArticleType", articleType))));
		}

		#endregion

		#region TechnicalDataDescription

		public TechnicalDataDescription GetTechnicalDataDescriptionByID(int id)
		{
			return LoadObjectFromRow<TechnicalDataDescription>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataDescriptions WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		public TechnicalDataDescription GetTechnicalDataDescriptionByObjectID(string objectID)
		{
			return LoadObjectFromRow<TechnicalDataDescription>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataDescriptions WHERE ObjectID=@ObjectID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ObjectID", objectID))));
		}

		/// <summary>
		/// A null group returns null without a query; otherwise the lookup goes through the ID
		/// overload.
		/// </summary>
		public TechnicalDataDescription[] GetTechnicalDataDescriptionByTechnicalDataGroup(TechnicalDataGroup group)
		{
			if (group == null)
				return null;

			return GetTechnicalDataDescriptionByTechnicalDataGroupID(group.ID);
		}
		
		/// <summary>
		/// Descriptions of one technical data group in OrderPosition order.
		/// </summary>
		public TechnicalDataDescription[] GetTechnicalDataDescriptionByTechnicalDataGroupID(int TechnicalDataGroupID)
		{
			string query = "SELECT * FROM TechnicalDataDescriptions WHERE TechnicalDataGroupID=@TechnicalDataGroupID ORDER BY OrderPosition";
			return LoadArrayFromTable<TechnicalDataDescription>(
                DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@TechnicalDataGroupID", TechnicalDataGroupID))));
		}

		#endregion

		#region TechnicalDataGroup

		public TechnicalDataGroup GetTechnicalDataGroupByID(int id)
		{
			return LoadObjectFromRow<TechnicalDataGroup>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataGroups WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		public TechnicalDataGroup[] GetAllTechnicalDataGroups()
		{
			return LoadArrayFromTable<TechnicalDataGroup>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM TechnicalDataGroups ORDER BY OrderPosition", DataQuerier.CreateParameterCollection())); 
		}

		public TechnicalDataGroup GetTechnicalDataGroupByTitleDE(string titleDE)
		{
			return LoadObjectFromRow<TechnicalDataGroup>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataGroups WHERE Title_de=@Title_de", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@Title_de", titleDE))));
		}

		#endregion

		#region TechnicalDataValue

		/// <summary>
		/// Every technical data value, with no filter or order.
		/// </summary>
		public TechnicalDataValue[] GetAllTechnicalDataValues()
		{
			return LoadArrayFromTable<TechnicalDataValue>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM TechnicalDataValues", DataQuerier.CreateParameterCollection())); 
		}

		public TechnicalDataValue GetTechnicalDataValueByID(int id)
		{
			return LoadObjectFromRow<TechnicalDataValue>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataValues WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id))));
		}

		public TechnicalDataValue GetTechnicalDataValueByArticleIDAndTechnicalDataDescriptionID(int articleID, int technicaldatadescriptionID)
		{
			return LoadObjectFromRow<TechnicalDataValue>(
                DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataValues WHERE ArticleID=@ArticleID AND TechnicalDataDescriptionID=@TechnicalDataDescriptionID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID),
				DataQuerier.CreateParameter("@TechnicalDataDescriptionID", technicaldatadescriptionID))));
		}

		/// <summary>
		/// The scalar subquery resolves the description by ObjectID; it needs at most one
		/// description per ObjectID, since on SQL Server a subquery compared with = that returns
		/// several rows raises an error. With no matching description the comparison is NULL and no
		/// row is found.
		/// </summary>
		public TechnicalDataValue GetTechnicalDataValueByArticleIDAndObjectID(int articleID, string objectID)
		{
			return LoadObjectFromRow<TechnicalDataValue>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataValues WHERE ArticleID=@ArticleID AND TechnicalDataDescriptionID = 
		                (
			                SELECT ID FROM TechnicalDataDescriptions
			                WHERE ObjectID=@ObjectID
		                )", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID),
				DataQuerier.CreateParameter("@ObjectID", objectID)))); 
		}

		/// <summary>
		/// Only values marked IsForDisplay whose description is visible in VAP are returned, sorted
		/// by group position, description position and finally value ID.
		/// </summary>
		public TechnicalDataValue[] GetTechnicalDataValuesByArticleID(int articleID)
		{
			return LoadArrayFromTable<TechnicalDataValue>(
				DataQuerier.ExecuteTable(
				@"SELECT TechnicalDataValues.*
	                FROM
		                TechnicalDataValues 
	                INNER JOIN
		                TechnicalDataDescriptions ON 
		                TechnicalDataValues.TechnicalDataDescriptionID = TechnicalDataDescriptions.ID 
	                INNER JOIN
		                TechnicalDataGroups ON 
		                TechnicalDataDescriptions.TechnicalDataGroupID = TechnicalDataGroups.ID
	                WHERE
                        TechnicalDataDescriptions.IsVisibleVap = 1 AND
		                TechnicalDataValues.ArticleID = @ArticleID AND
                        TechnicalDataValues.IsForDisplay = 1
	                ORDER BY 
		                TechnicalDataGroups.OrderPosition, 
		                TechnicalDataDescriptions.OrderPosition,
		                TechnicalDataValues.ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID)),
				new DataCacheInformation("TechnicalDataValues"))); 
		}

		/// <summary>
		/// Finds the article's value for the description with the given ObjectID, joining through
		/// the groups as GetTechnicalDataValuesByArticleID does but without its display and
		/// visibility filters. The text uses SQL Server syntax (TOP 100 PERCENT and the dbo
		/// schema); a null article throws when its ID is read.
		/// </summary>
		public TechnicalDataValue GetArticleTechnicalDataValueWithObjectID(Article article, string objectID)
		{
			return LoadObjectFromRow<TechnicalDataValue>(
				DataQuerier.ExecuteRow(
				@"SELECT 
		                TOP 100 PERCENT dbo.TechnicalDataValues.*
	                FROM
		                dbo.TechnicalDataValues 
	                INNER JOIN
		                dbo.TechnicalDataDescriptions ON 
		                dbo.TechnicalDataValues.TechnicalDataDescriptionID = dbo.TechnicalDataDescriptions.ID 
	                INNER JOIN
		                dbo.TechnicalDataGroups ON 
		                dbo.TechnicalDataDescriptions.TechnicalDataGroupID = dbo.TechnicalDataGroups.ID
	                WHERE
		                dbo.TechnicalDataValues.ArticleID = @ArticleID AND
		                dbo.TechnicalDataDescriptions.ObjectID = @TechnicalDataDescriptionObjectID
	                ORDER BY 
		                dbo.TechnicalDataGroups.OrderPosition, 
		                dbo.TechnicalDataDescriptions.OrderPosition,
		                dbo.TechnicalDataValues.ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", article.ID),
				DataQuerier.CreateParameter("@TechnicalDataDescriptionObjectID", objectID))));
		}

		/// <summary>
		/// Same as GetArticleTechnicalDataValueWithObjectID, but selects the description by its ID,
		/// tdd_id, instead of its ObjectID.
		/// </summary>
		public TechnicalDataValue GetArticleTechnicalDataValueWithDescription(Article article, int tdd_id)
		{
			return LoadObjectFromRow<TechnicalDataValue>(
				DataQuerier.ExecuteRow(
				@"SELECT 
		                TOP 100 PERCENT dbo.TechnicalDataValues.*
	                FROM
		                dbo.TechnicalDataValues 
	                INNER JOIN
		                dbo.TechnicalDataDescriptions ON 
		                dbo.TechnicalDataValues.TechnicalDataDescriptionID = dbo.TechnicalDataDescriptions.ID 
	                INNER JOIN
		                dbo.TechnicalDataGroups ON 
		                dbo.TechnicalDataDescriptions.TechnicalDataGroupID = dbo.TechnicalDataGroups.ID
	                WHERE
		                dbo.TechnicalDataValues.ArticleID = @ArticleID AND
		                dbo.TechnicalDataDescriptions.ID = @TechnicalDataDescriptionID
	                ORDER BY 
		                dbo.TechnicalDataGroups.OrderPosition, 
		                dbo.TechnicalDataDescriptions.OrderPosition,
		                dbo.TechnicalDataValues.ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", article.ID),
				DataQuerier.CreateParameter("@TechnicalDataDescriptionID", tdd_id))));
		}
		#endregion



		#region VapAirCooledCondensersRefrigerant

		public VapAirCooledCondensersRefrigerant GetVapAirCooledCondensersRefrigerantByArticleAndAshrae(int productID, string ashrae)
		{
			string query = @"SELECT DISTINCT VapAirCooledCondensersRefrigerants.* FROM VapAirCooledCondensersRefrigerants,VapAirCooledCondensersArticles,VapRefrigerants
                    WHERE VapAirCooledCondensersRefrigerants.VapAirCooledCondenserID = VapAirCooledCondensersArticles.VapAirCooledCondenserID AND
                    VapAirCooledCondensersRefrigerants.VapRefrigerantID = VapRefrigerants.ID AND VapAirCooledCondensersArticles.ArticleID = @ArticleID AND VapRefrigerants.Ashrae = @Ashrae";
            return LoadObjectFromRow<VapAirCooledCondensersRefrigerant>(DataQuerier.ExecuteRow(query,DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", productID),
				DataQuerier.CreateParameter("@Ashrae", ashrae)), new DataCacheInformation("VapAirCooledCondensersRefrigerants")));
		}


		#endregion

		#region VapCapacityData
		
		public VapCapacityData GetVapCapacityDataByID(int id)
		{
			return LoadObjectFromRow<VapCapacityData>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapCapacityData WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)), new DataCacheInformation("VapCapacityData")));
		}

		public VapCapacityData[] GetAllVapCapacityData()
		{
			return LoadArrayFromTable<VapCapacityData>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapCapacityData ORDER BY ID", 
					DataQuerier.CreateParameterCollection(),
					new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// Capacity data rows of one article, with no ordering.
		/// </summary>
		public VapCapacityData[] GetVapCapacityDataByArticleID(int articleId)
		{
			return LoadArrayFromTable<VapCapacityData>(
				DataQuerier.ExecuteTable(
					@"SELECT * FROM VapCapacityData WHERE ArticleID=@ArticleID", DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleID", articleId)),
					new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// A null group returns null without a query; otherwise the ID overload runs.
		/// </summary>
		public VapCapacityData[] GetVapCapacityDataByVapCapacityDataAxisGroup(VapCapacityDataAxisGroup group)
		{
		    if (group == null)
		        return null;

			return GetVapCapacityDataByVapCapacityDataAxisGroupID(group.ID);
		}

		public VapCapacityData[] GetVapCapacityDataByVapCapacityDataAxisGroupID(int groupID)
		{
			string query = @"SELECT * FROM VapCapacityData 
                    WHERE VapCapacityDataAxisGroupID=@VapCapacityDataAxisGroupID ORDER BY ID";
			
			return LoadArrayFromTable<VapCapacityData>(
				DataQuerier.ExecuteTable(query, DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@VapCapacityDataAxisGroupID", groupID)),
				new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// Convenience overload; a null article throws when its ID is read.
		/// </summary>
		public VapCapacityData GetVapCapacityDataByArticleAndAshrae(Article article, string ashrae)
		{
			return GetVapCapacityDataByArticleAndAshrae(article.ID, ashrae);
		}

		/// <summary>
		/// Capacity data of one article for one refrigerant chosen by its Ashrae code. The cache
		/// information names both VapCapacityData and VapRefrigerants because both tables are read.
		/// </summary>
		public VapCapacityData GetVapCapacityDataByArticleAndAshrae(int productID, string ashrae)
		{
			string query = @"SELECT VapCapacityData.* FROM VapCapacityData,VapRefrigerants
                    WHERE VapCapacityData.VapRefrigerantID = VapRefrigerants.ID AND
                    ArticleID=@ArticleID AND
                    VapRefrigerants.Ashrae = @Ashrae";
            return LoadObjectFromRow<VapCapacityData>(DataQuerier.ExecuteRow(query,DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", productID),
				DataQuerier.CreateParameter("@Ashrae", ashrae, NullBehaviour.IsEmpty)), new DataCacheInformation("VapCapacityData", "VapRefrigerants")));
		}
		#endregion

		#region VapCapacityDataAxisGroup

		public VapCapacityDataAxisGroup GetVapCapacityDataAxisGroupByID(int id)
		{
			return LoadObjectFromRow<VapCapacityDataAxisGroup>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapCapacityDataAxisGroups WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)),
				new DataCacheInformation("VapCapacityDataAxisGroups")));
		}

		public VapCapacityDataAxisGroup[] GetAllVapCapacityDataAxisGroups()
		{
			return LoadArrayFromTable<VapCapacityDataAxisGroup>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapCapacityDataAxisGroups ORDER BY Name",
					DataQuerier.CreateParameterCollection(),
					new DataCacheInformation("VapCapacityDataAxisGroups")));
		}

		#endregion

		#region VapCapacityDataAxisPositionValue

		public double GetVapCapacityDataAxisPositionValueByAxisGroupAndPositions(int VapCapacityDataAxisGroupID, double t0AxisPosition, double tcAxisPosition)
		{
			string query = 
				@"SELECT Value FROM VapCapacityDataAxisPositionValues 
				    WHERE VapCapacityDataAxisGroupID = @VapCapacityDataAxisGroupID AND
                    T0AxisPosition = @T0AxisPosition AND
                    TcAxisPosition = @TcAxisPosition";
			object value = 
                DataQuerier.ExecuteValue(query, DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@VapCapacityDataAxisGroupID", VapCapacityDataAxisGroupID),
					DataQuerier.CreateParameter("@T0AxisPosition", t0AxisPosition),
					DataQuerier.CreateParameter("@TcAxisPosition", tcAxisPosition)),
					new DataCacheInformation("VapCapacityDataAxisGroups"));
			return ConvertHelper.ToDouble(value, double.MinValue);
		}

		#endregion

		#region VapCapacityDataRange

		public VapCapacityDataRange[] GetAllVapCapacityDataRanges()
		{
			return LoadArrayFromTable<VapCapacityDataRange>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapCapacityDataRanges ORDER BY ID",
				DataQuerier.CreateParameterCollection(),
				new DataCacheInformation("VapCapacityDataRanges")));
		}

		public VapCapacityDataRange GetVapCapacityDataRangeByID(int id)
		{
			return LoadObjectFromRow<VapCapacityDataRange>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapCapacityDataRanges WHERE ID = @ID ORDER BY ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)),
				new DataCacheInformation("VapCapacityDataRanges"))); 
		}

		public VapCapacityDataRange[] GetVapCapacityDataRangesByArticleID(int articleID)
		{
			return LoadArrayFromTable<VapCapacityDataRange>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapCapacityDataRanges WHERE ArticleID=@ArticleID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID)),
				new DataCacheInformation("VapCapacityDataRanges"))); 
		}


		#endregion

		#region VapCapacityDataRangeLink

		/// <summary>
		/// Calls the VapCapacityDataCreateLinkInRange stored procedure; the article ID comes from
		/// the range and the refrigerant ID from the data row. The parameter names carry no @
		/// prefix, unlike the inline queries.
		/// </summary>
		public void LinkVapCapacityDataToRange(VapCapacityData data, VapCapacityDataRange range)
		{
			DataQuerier.ExecuteNonQuery("VapCapacityDataCreateLinkInRange",
				DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("VapCapacityDataRangeID", range.ID),
				DataQuerier.CreateParameter("VapCapacityDataID", data.ID),
				DataQuerier.CreateParameter("ArticleID", range.ArticleID),
				DataQuerier.CreateParameter("VapRefrigerantID", data.VapRefrigerantID)));
		}

		/// <summary>
		/// Calls VapCapacityDataMoveToRange with the same range, data and article IDs as the link
		/// call but without a refrigerant.
		/// </summary>
		public void MoveVapCapacityDataToRange(VapCapacityData data, VapCapacityDataRange range)
		{
			DataQuerier.ExecuteNonQuery("VapCapacityDataMoveToRange",
				DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("VapCapacityDataRangeID", range.ID),
				DataQuerier.CreateParameter("VapCapacityDataID", data.ID),
				DataQuerier.CreateParameter("ArticleID", range.ArticleID)));
		}

		#endregion

		#region VapFootnotes

		/// <summary>
		/// Reads the FootnoteTextBlocks table, the same one the FootnoteTextBlock methods use, but
		/// maps rows into VapFootnotes and attaches cache information.
		/// </summary>
		public VapFootnotes GetFootnotesByID(int id)
		{
			return LoadObjectFromRow<VapFootnotes>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM FootnoteTextBlocks WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)), new DataCacheInformation("FootnoteTextBlocks")));
		}

		public VapFootnotes[] GetAllFootnotes()
		{
			return LoadArrayFromTable<VapFootnotes>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM FootnoteTextBlocks", 
					DataQuerier.CreateParameterCollection(),
					new DataCacheInformation("FootnoteTextBlocks")));
		}

		#endregion

		#region VapMotors

		public VapMotor[] GetAllVapMotors()
		{
			return LoadArrayFromTable<VapMotor>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapMotors ORDER BY Name", new DataCacheInformation("VapMotors")));
		}

		public VapMotor GetVapMotorByID(int id)
		{
			return LoadObjectFromRow<VapMotor>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapMotors WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)), 
				new DataCacheInformation("VapMotors")));
		}

		/// <summary>
		/// Motors linked to an article through VapMotorsArticles; SELECT * over both tables returns
		/// the link columns alongside the motor columns.
		/// </summary>
		public VapMotor[] GetVapMotorsByArticleID(int articleID)
		{
			return LoadArrayFromTable<VapMotor>(
				DataQuerier.ExecuteTable(
						@"SELECT * FROM VapMotors,VapMotorsArticles 
                    WHERE VapMotors.ID = VapMotorsArticles.VapMotorID AND 
                    VapMotorsArticles.ArticleID=@ArticleID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID)),
				new DataCacheInformation("VapMotors", "VapMotorsArticles")));
		}
		
		/// <summary>
		/// Distinct voltage strings in ascending order, built by LoadSimpleArrayFromTable from the
		/// single selected column.
		/// </summary>
		public string[] GetDistinctVapMotorVoltages()
		{
			return LoadSimpleArrayFromTable<string>(
				DataQuerier.ExecuteTable("SELECT DISTINCT(Voltage) FROM VapMotors ORDER BY Voltage",
				new DataCacheInformation("VapMotors")));
		}

		#endregion

		#region VapMotorsArticle

		public VapMotorsArticle GetVapMotorsArticleByID(int id)
		{
			return LoadObjectFromRow<VapMotorsArticle>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapMotorsArticles WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)),
				new DataCacheInformation("VapMotorsArticles")));
		}

		/// <summary>
		/// Parameters are bound by name, so their order in the collection need not follow their
		/// order in the SQL.
		/// </summary>
		public VapMotorsArticle GetVapMotorsArticleByArticleAndMotor(int articleID, int motorID)
		{
			return LoadObjectFromRow<VapMotorsArticle>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapMotorsArticles WHERE VapMotorID=@VapMotorID AND ArticleID=@ArticleID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID),
				DataQuerier.CreateParameter("@VapMotorID", motorID)),
				new DataCacheInformation("VapMotorsArticles")));
		}
		
		#endregion

		#region VapRefrigerant

		/// <summary>
		/// Sorted by Ashrae code and then by the four name columns in turn.
		/// </summary>
		public VapRefrigerant[] GetAllVapRefrigerants()
		{
			return LoadArrayFromTable<VapRefrigerant>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapRefrigerants ORDER BY Ashrae, Name01, Name02, Name03, Name04 ", 
					DataQuerier.CreateParameterCollection(),
					new DataCacheInformation("VapRefrigerants")));
		}

		public VapRefrigerant GetVapRefrigerantByID(int id)
		{
			return LoadObjectFromRow<VapRefrigerant>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapRefrigerants WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)),
				new DataCacheInformation("VapRefrigerants"))); 
		}

		public VapRefrigerant GetVapRefrigerantByAshrae(string ashrae)
		{
			return LoadObjectFromRow<VapRefrigerant>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapRefrigerants WHERE Ashrae=@Ashrae", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@Ashrae", ashrae)),
				new DataCacheInformation("VapRefrigerants")));
		}

		/// <summary>
		/// Refrigerants for which the article has capacity data, each listed once because of the IN
		/// subquery.
		/// </summary>
		public VapRefrigerant[] GetDistinctVapRefrigerantsByArticleID(int articleID)
		{
			return LoadArrayFromTable<VapRefrigerant>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapRefrigerants 
                    WHERE ID IN (SELECT DISTINCT VapRefrigerantID FROM VapCapacityData WHERE ArticleID = @ArticleID)",
				DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleID", articleID)),
				new DataCacheInformation("VapRefrigerants")));
		}

		/// <summary>
		/// Refrigerants with capacity data for any article in the group or for any article a ghost
		/// in the group points to. Example: a ghost in this group pointing to article 42 in another
		/// group brings in the refrigerants of article 42's capacity data.
		/// </summary>
		public VapRefrigerant[] GetDistinctVapRefrigerantsByProductGroupID(int productGroupID)
		{
			return LoadArrayFromTable<VapRefrigerant>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM VapRefrigerants 
                    WHERE ID IN (
                        SELECT DISTINCT VapRefrigerantID FROM VapCapacityData 
                        WHERE ArticleID IN (SELECT DISTINCT ID FROM Articles WHERE ProductGroupID=@ProductGroupID) OR 
                            ArticleID IN (SELECT DISTINCT GhostPointerToArticleID FROM Articles WHERE ProductGroupID=@ProductGroupID)
                    )",
				DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ProductGroupID", productGroupID)),
				new DataCacheInformation("VapRefrigerants")));
		}

		#endregion

		#region LegendText


		public LegendText GetLegendTextByID(int id)
		{
			return LoadObjectFromRow<LegendText>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM LegendText WHERE ID=@ID", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ID", id)),
				new DataCacheInformation("LegendText"))); 
		}

		public LegendText GetLegendTextByShortcut(string shortcut)
		{
			return LoadObjectFromRow<LegendText>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM LegendText WHERE Shortcut=@Shortcut", DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@Shortcut", shortcut)),
				new DataCacheInformation("LegendText")));
		}

		/// <summary>
		/// All legend texts in OrderPosition order.
		/// </summary>
		public LegendText[] GetAllLegendTexts()
		{
			return LoadArrayFromTable<LegendText>(
				DataQuerier.ExecuteTable(
				@"SELECT * FROM LegendText ORDER BY OrderPosition",
				DataQuerier.CreateParameterCollection(),
				new DataCacheInformation("LegendText"))); 
		}
		#endregion

		#region s@v
		/// <summary>
		/// Looks up by Description1 and, if nothing is found, retries once with the configured
		/// TitleSuffix taken out of the leading letter part of the name.
		/// </summary>
		public Article TryGetArticleByDescription(string name, string revision)
		{
			Article article = GetArticleByDescription1(name, revision);

			if (article == null)
			{
				// Group 1 is the leading run of letters and hyphens, group 2 the digits that
				// follow, group 3 the rest. Example with a suffix of "X": "ABX20-K" splits into
				// "ABX", "20" and "-K"; group 1 ends with "X", so the retry uses "AB20-K".
				Regex regex = new Regex(@"^([a-zA-Z-]+)([\d]+)(.*)$");
				Match match = regex.Match(name);

				if (match.Success && match.Groups[1].Value.EndsWith(AppHost.Settings.TitleSuffix))
				{
					// Replace removes every occurrence of the suffix within group 1, not only the
					// trailing one: with "X", "XAX20" becomes "A20". The retry uses the same
					// revision as the first lookup.
					article = GetArticleByDescription1(match.Groups[1].Value.Replace(AppHost.Settings.TitleSuffix, string.Empty) + match.Groups[2].Value + match.Groups[3].Value, revision);
				}
			}

			return article;
		}


		/// <summary>
		/// Visible articles read straight from Articles, with no refresh of ArticlesForExport,
		/// unlike the AllArticlesForVap property.
		/// </summary>
		public Article[] GetAllArticlesForVap()
		{
			return LoadArrayFromTable<Article>(
				DataQuerier.ExecuteTable("SELECT * FROM Articles WHERE " + Article.VisibilitySql, DataQuerier.CreateParameterCollection()));
		}

		/// <summary>
		/// The motor flagged IsDefault among those linked to the article.
		/// </summary>
		public VapMotor GetStandardVapMotor(int articleID)
		{
			return LoadObjectFromRow<VapMotor>(
				DataQuerier.ExecuteRow(
				@"SELECT * FROM VapMotors,VapMotorsArticles 
                    WHERE VapMotors.ID = VapMotorsArticles.VapMotorID AND 
                    VapMotorsArticles.ArticleID=@ArticleID
                    AND VapMotors.IsDefault=1", 
				DataQuerier.CreateParameterCollection(
				DataQuerier.CreateParameter("@ArticleID", articleID)),
				new DataCacheInformation("VapMotors", "VapMotorsArticles")));
		}

		/// <summary>
		/// Predecessors of an article as recorded in ArticlePredecessors. The OR in the join also
		/// returns ghost articles whose GhostPointerToArticleID is the predecessor, so a
		/// predecessor can come back together with its ghosts.
		/// </summary>
		public Article[] GetPredecessorArticles(Article article)
		{
			return LoadArrayFromTable<Article>(
				DataQuerier.ExecuteTable(@"SELECT * FROM [Articles] INNER JOIN [ArticlePredecessors] ON [Articles].ID=[ArticlePredecessors].PredecessorArticleID 
                    OR [Articles].GhostPointerToArticleID=[ArticlePredecessors].PredecessorArticleID
                    WHERE [ArticlePredecessors].ArticleID=@ArticleID", DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ArticleID", article.ID))));
		}

		/// <summary>
		/// Mirror of GetPredecessorArticles: articles, and their ghosts, that list the given
		/// article as their PredecessorArticleID.
		/// </summary>
		public Article[] GetSuccessorArticles(Article article)
		{
			return LoadArrayFromTable<Article>(
				DataQuerier.ExecuteTable(@"SELECT * FROM [Articles] INNER JOIN [ArticlePredecessors] ON [Articles].ID=[ArticlePredecessors].ArticleID 
                        OR [Articles].GhostPointerToArticleID=[ArticlePredecessors].ArticleID
                    WHERE [ArticlePredecessors].PredecessorArticleID=@ArticleID", DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ArticleID", article.ID))));
		}


		/// <summary>
		/// The id is an article ID; rows come back in OrderPosition, then Title order.
		/// </summary>
		public SparePartList[] GetSparePartsList(int id)
		{
			return LoadArrayFromTable<SparePartList>(
				DataQuerier.ExecuteTable(
					@"SELECT *
	            FROM [SparePartsList]
	            WHERE [ArticleID] = @ArticleID
	            ORDER BY [OrderPosition],[Title]", DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleID", id))));
		}

		/// <summary>
		/// Documents for one article: those linked to it directly, plus the global files linked to
		/// neither articles nor product groups, as in GetGlobalDocumentationFiles.
		/// </summary>
		public DocumentationFile[] GetDocumentationFiles(int id)
		{
			return LoadArrayFromTable<DocumentationFile>(
				DataQuerier.ExecuteTable(
					@"SELECT *
	                FROM [DocumentationFiles]
	                WHERE([ID] IN(
				        SELECT [DocumentationFileID] 
				        FROM [DocumentationFilesArticles]
				        WHERE [ArticleID] = @ArticleID)) OR (
			                NOT [ID] IN (
				                SELECT [DocumentationFileID] FROM
					            [DocumentationFilesArticles]) AND
	                            NOT [ID] IN (
				                SELECT [DocumentationFileID] 
				                FROM [DocumentationFilesProductGroups]))", DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@ArticleID", id))));
		}
		
		/// <summary>
		/// Merges a documentation file's stored language links with pending edits held in two
		/// lists. Stored languages stay unless they are in the remove list and not in the add list;
		/// then each language of the add list not already kept is appended. Example: stored de and
		/// en, remove en, add fr gives de and fr. Null comes back when no language remains.
		/// </summary>
		public DocumentationFileLanguage[] GetLinkedLanguages(ArrayList ToAddLinkedLanguages, ArrayList ToRemoveLinkedLanguages, int id)
		{
			ArrayList Languages = new ArrayList();

			// Stored languages come in DocumentationLanguages.OrderPosition and then Name_de
			// order, and appended additions follow them.
			DataTable languagesTable = DataQuerier.ExecuteTable(
				 @"SELECT DocumentationFilesLanguages.*
                        FROM DocumentationFilesLanguages INNER JOIN
	                        DocumentationLanguages ON 
                            DocumentationFilesLanguages.DocumentationLanguageID = DocumentationLanguages.ID
                        WHERE [DocumentationFileID] = @DocFileID
                    ORDER BY DocumentationLanguages.OrderPosition, DocumentationLanguages.Name_de",
					DataQuerier.CreateParameterCollection(
					DataQuerier.CreateParameter("@DocFileID", id)));

			if (languagesTable != null)
			{
				foreach (DataRow row in languagesTable.Rows)
				{
					DocumentationFileLanguage language = new DocumentationFileLanguage(_appHost);
					language.Load(row);

					if (!language.IsEmpty)
					{
                        //
                        // When the Language has set to be removed and is not in the add List
                        // we don't add the Language to the return list
                        //
						bool addToList = true;

						if (ToRemoveLinkedLanguages != null)
						{
							// ArrayList.IndexOf matches by Equals, so list membership follows how
							// DocumentationFileLanguage defines equality.
							if (ToRemoveLinkedLanguages.IndexOf(language) >= 0)
							{
								if (ToAddLinkedLanguages == null || ToAddLinkedLanguages.IndexOf(language) < 0)
								{
									addToList = false;
								}
							}
						}
						if (addToList)
						{
							Languages.Add(language);
						}
					}
				}
			}
			//
            // Now we add the added Languages
            //
			if (ToAddLinkedLanguages != null)
			{
				// The foreach casts each element to DocumentationFileLanguage, so the add list
				// must hold only that type.
				foreach(DocumentationFileLanguage language in ToAddLinkedLanguages)
				{
					bool addLanguage = false;
					foreach (DocumentationFileLanguage language1 in Languages)
					{
						// Compares with ==, which for a class is reference identity unless the
						// type defines the operator, whereas the list lookups above use Equals.
						if (language1 == language)
						{
							//
							// Only when the language has not been marked to delete, we skip the language from the add list
							// 
							if (ToRemoveLinkedLanguages == null || ToRemoveLinkedLanguages.IndexOf(language) < 0)
							{
								addLanguage = true;
								break;
							}
						}
					}
					// Empty languages from the add list are dropped, just as empty stored rows
					// are.
					if (!addLanguage && !language.IsEmpty)
					{
						Languages.Add(language);
					}
				}
			}

			if (Languages.Count == 0)
				return null;
			else
				return (DocumentationFileLanguage[]) Languages.ToArray(typeof(DocumentationFileLanguage));
		}

		public VapDefaultOperatingConditionMapping[] GetAllVapDefaultOperatingConditionMappings()
		{
			return LoadArrayFromTable<VapDefaultOperatingConditionMapping>(
                DataQuerier.ExecuteTable("SELECT * FROM [VapDefaultOperatingConditionMapping]"));
		}

		public VapDefaultOperatingConditionMapping GetVapDefaultOperatingConditionMappingByID(int id)
		{
			return LoadObjectFromRow<VapDefaultOperatingConditionMapping>(
                DataQuerier.ExecuteRow("SELECT * FROM [VapDefaultOperatingConditionMapping] WHERE ID=@ID",
                    DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ID", id))));
		}

        public VapDefaultOperatingCondition[] GetAllVapDefaultOperatingConditions()
        {
            return LoadArrayFromTable<VapDefaultOperatingCondition>(DataQuerier.ExecuteTable("SELECT * FROM [VapDefaultOperatingCondition]"));
        }

        public VapDefaultOperatingCondition GetVapDefaultOperatingConditionByID(int id)
        {
            return LoadObjectFromRow<VapDefaultOperatingCondition>(DataQuerier.ExecuteRow("SELECT * FROM [VapDefaultOperatingCondition] WHERE ID=@ID", DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ID", id))));
        }

        /// <summary>
        /// The type argument names a column of VapDefaultOperatingConditionMapping whose value is
        /// the ID of the operating condition to join. It is bracket-quoted with any ] doubled, so
        /// "Std" becomes [Std] and "a]b" becomes [a]]b]; null becomes [].
        /// </summary>
        public VapDefaultOperatingCondition GetVapDefaultOperatingConditionByProductGroupAndAshrae(string ProductGroupObjectID, string refrigerantAshrae, string type)
        {
            string typeColumn = "[" + (type ?? string.Empty).Replace("]", "]]") + "]";

            return LoadObjectFromRow<VapDefaultOperatingCondition>(DataQuerier.ExecuteRow(@"SELECT [VapDefaultOperatingCondition].* 
                        FROM 
                            [VapDefaultOperatingCondition] 
                        INNER JOIN 
                            [VapDefaultOperatingConditionMapping] ON [VapDefaultOperatingCondition].ID=[VapDefaultOperatingConditionMapping]." + typeColumn + @" 
                        INNER JOIN
                            [ProductGroups] ON [ProductGroups].ID=[VapDefaultOperatingConditionMapping].ProductGroupID
                        INNER JOIN
                            [VapRefrigerants] ON [VapRefrigerants].ID=[VapDefaultOperatingConditionMapping].VapRefrigerantID
                        WHERE 
                            [ProductGroups].ObjectID=@ProductGroupObjectID
                        AND
                           [VapRefrigerants].Ashrae=@Ashrae",
                            DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ProductGroupObjectID", ProductGroupObjectID),
                            DataQuerier.CreateParameter("@Ashrae", refrigerantAshrae))));
        }

        /// <summary>
        /// Mapping row for a group ObjectID, a refrigerant Ashrae code and a Norm value, all
        /// matched exactly and without the ghost-group lookup of the plural method.
        /// </summary>
        public VapDefaultOperatingConditionMapping GetVapDefaultOperatingConditionMappingByProductGroupAndAshrae(string productGroupObjectID, string refrigerantAshrae, string norm)
        {
            return LoadObjectFromRow<VapDefaultOperatingConditionMapping>(DataQuerier.ExecuteRow(@"SELECT [VapDefaultOperatingConditionMapping].* 
                    FROM 
                        [VapDefaultOperatingConditionMapping] 
                    INNER JOIN
                        [ProductGroups] ON [ProductGroups].ID=[VapDefaultOperatingConditionMapping].ProductGroupID
                    INNER JOIN
                        [VapRefrigerants] ON [VapRefrigerants].ID=[VapDefaultOperatingConditionMapping].VapRefrigerantID
                    WHERE 
                        [ProductGroups].ObjectID=@ProductGroupObjectID
                    AND
                        [VapRefrigerants].Ashrae=@Ashrae
                    AND
                        [VapDefaultOperatingConditionMapping].Norm=@Norm", DataQuerier.CreateParameterCollection(
                        DataQuerier.CreateParameter("@ProductGroupObjectID", productGroupObjectID),
                        DataQuerier.CreateParameter("@Ashrae", refrigerantAshrae),
                        DataQuerier.CreateParameter("@Norm", norm))));
        }

        /// <summary>
        /// A null group passes a null ObjectID, which the string overload answers with null.
        /// </summary>
        public VapDefaultOperatingConditionMapping[] GetVapDefaultOperatingConditionMappingsByProductGroupAndAshrae(ProductGroup productGroup, string refrigerantAshrae)
        {
		    return GetVapDefaultOperatingConditionMappingsByProductGroupAndAshrae(productGroup?.ObjectID, refrigerantAshrae);
        }

        /// <summary>
        /// Mappings for a group and refrigerant; null or empty arguments return null without a
        /// query. The LEFT JOIN also matches when the ObjectID belongs to a ghost group: if group
        /// G2's GhostPointerToGroupID points at G1, asking with G2's ObjectID returns G1's
        /// mappings.
        /// </summary>
        public VapDefaultOperatingConditionMapping[] GetVapDefaultOperatingConditionMappingsByProductGroupAndAshrae(string productGroupObjectID, string refrigerantAshrae)
        {
            if (string.IsNullOrEmpty(productGroupObjectID) || string.IsNullOrEmpty(refrigerantAshrae))
                return null;

            return this.LoadArrayFromTable<VapDefaultOperatingConditionMapping>(DataQuerier.ExecuteTable(@"SELECT [VapDefaultOperatingConditionMapping].* 
                    FROM 
                        [VapDefaultOperatingConditionMapping] 
                    INNER JOIN
                        [ProductGroups] ON [ProductGroups].[ID]=[VapDefaultOperatingConditionMapping].[ProductGroupID]
                    LEFT JOIN
                        [ProductGroups] LinkedProductGroups ON [LinkedProductGroups].[GhostPointerToGroupID]=[VapDefaultOperatingConditionMapping].[ProductGroupID]
                    INNER JOIN
                        [VapRefrigerants] ON [VapRefrigerants].ID=[VapDefaultOperatingConditionMapping].VapRefrigerantID
                    WHERE 
                        ([ProductGroups].ObjectID=@ProductGroupObjectID OR [LinkedProductGroups].ObjectID=@ProductGroupObjectID)
                    AND
                        [VapRefrigerants].Ashrae=@Ashrae", DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ProductGroupObjectID", productGroupObjectID),
                    DataQuerier.CreateParameter("@Ashrae", refrigerantAshrae))));

        }

        /// <summary>
        /// Distinct sizes of the predecessors of every article, or ghost target, that has the given
        /// size in the given group. The group filter uses parentProductGroupId, not
        /// articleSize.ProductGroupID; only Size is read from articleSize.
        /// </summary>
        public ArticleSize[] GetPredecessorSizes(ArticleSize articleSize, int parentProductGroupId)
        {
            return this.LoadArrayFromTable<ArticleSize>(DataQuerier.ExecuteTable(@"SELECT DISTINCT Size, ProductGroupID, ArticleCategoryID 
                FROM [Articles] INNER JOIN [ArticlePredecessors] ON [Articles].ID=[ArticlePredecessors].PredecessorArticleID 
                    OR [Articles].GhostPointerToArticleID=[ArticlePredecessors].PredecessorArticleID
                WHERE [ArticlePredecessors].ArticleID IN (SELECT ID FROM [Articles] WHERE Size=@Size AND ProductGroupID=@ParentProductGroupID) 
                    OR [ArticlePredecessors].ArticleID IN (SELECT GhostPointerToArticleID FROM [Articles] WHERE Size=@Size AND ProductGroupID=@ParentProductGroupID)",
                DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@Size", articleSize.Size),
                    DataQuerier.CreateParameter("@ParentProductGroupID", parentProductGroupId))));
        }

        /// <summary>
        /// ObjectIDs of product groups whose mapping for the refrigerant has IsDefaultProductGroup
        /// set, each listed once.
        /// </summary>
        public string[] GetDefaultProductGroupObjectIDsFromOperatingConditionMappingByAshrae(string refrigerantAshrae)
        {
            string query = @"SELECT DISTINCT [ProductGroups].ObjectID
                        FROM 
                            [VapDefaultOperatingConditionMapping] 
                        INNER JOIN
                            [ProductGroups] ON [ProductGroups].ID=[VapDefaultOperatingConditionMapping].ProductGroupID
                        INNER JOIN
                            [VapRefrigerants] ON [VapRefrigerants].ID=[VapDefaultOperatingConditionMapping].VapRefrigerantID
                        WHERE 
                            [VapRefrigerants].Ashrae=@Ashrae
                        AND 
                            [IsDefaultProductGroup]=1";

            return this.LoadSimpleArrayFromTable<string>(
                DataQuerier.ExecuteTable(
                    query,
                    DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@Ashrae", refrigerantAshrae))));
        }

        /// <summary>
        /// Like GetDistinctVapRefrigerantsByArticleID, limited to capacity data rows with
        /// SeprApplicationNK or SeprApplicationTK set.
        /// </summary>
        public VapRefrigerant[] GetSeprRelevantVapRefrigerantsByArticleID(int articleID)
        {
            return LoadArrayFromTable<VapRefrigerant>(
                DataQuerier.ExecuteTable(
                @"SELECT * 
                    FROM VapRefrigerants 
                    WHERE ID IN (
                        SELECT DISTINCT VapRefrigerantID 
                        FROM VapCapacityData 
                        WHERE ArticleID = @ArticleID AND (SeprApplicationNK=1 OR SeprApplicationTK=1))",
                DataQuerier.CreateParameterCollection(
                    DataQuerier.CreateParameter("@ArticleID", articleID)),
                new DataCacheInformation("VapRefrigerants")));
        }


        public Formula GetFormulaByID(int id)
        {
            return LoadObjectFromRow<Formula>(
                DataQuerier.ExecuteRow("SELECT * FROM [Formula] WHERE [ID]=@ID", 
                    DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@ID", id)),
                    new DataCacheInformation("Formula")));
        }

        #region -> B-00169
        /// <summary>
        /// Revision key and type of an article with the given size and group and a non-null
        /// RevisionKey. SQLite gets LIMIT 1 and any other querier TOP 1; with no ORDER BY, which
        /// matching article supplies the values is left to the database.
        /// </summary>
        public ArticleSizeRevision GetArticleSizeRevisionBySize(ArticleSize size)
        {           
            if (DataQuerier is VapSqliteDataQuerier) 
            {
                return LoadObjectFromRow<ArticleSizeRevision>(
                    DataQuerier.ExecuteRow(@"SELECT RevisionKey,RevisionKeyType FROM [Articles] 
                    WHERE [Size]=@Size AND ProductGroupID=@ProductGroupID AND [RevisionKey] IS NOT NULL LIMIT 1",
                    DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@Size", size.Size),
                    DataQuerier.CreateParameter("@ProductGroupID", size.ProductGroupID)),
                    new DataCacheInformation("Articles")));
            }

            return LoadObjectFromRow<ArticleSizeRevision>(
                DataQuerier.ExecuteRow(@"SELECT TOP 1 RevisionKey,RevisionKeyType FROM [Articles] 
                    WHERE [Size]=@Size AND ProductGroupID=@ProductGroupID AND [RevisionKey] IS NOT NULL",
                DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@Size", size.Size),
                DataQuerier.CreateParameter("@ProductGroupID", size.ProductGroupID)),
                new DataCacheInformation("Articles")));
        }
        #endregion
        #region settings
        /// <summary>
        /// Settings row by exact Name, with cache information naming the Settings table.
        /// </summary>
        public Settings GetSettingByName(string name)
        {
            return LoadObjectFromRow<Settings>(DataQuerier.ExecuteRow(@"SELECT * FROM [Settings] WHERE [Name]=@Name",
                DataQuerier.CreateParameterCollection(DataQuerier.CreateParameter("@Name", name)),
                new DataCacheInformation("Settings")));
        }
        #endregion
        #endregion

    }

		#endregion
}
