using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Runtime.DataLayer.ProductGroup;
using Caldedex.Runtime.DataLayer.TechnicalData;
using Caldedex.Runtime.DataLayer.Vap;
using Zeta.EnterpriseLibrary.Logging;
using Caldedex.Vap.Resources;
using Zeta.EnterpriseLibrary.Data;
using Caldedex.Runtime.DataLayer.Misc;
using Caldedex.Runtime.DataLayer.Documentation;
using Zeta.EnterpriseLibrary.Common;
using AppHost = Caldedex.Vap.Runtime.Base.AppHost;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Caching;
using System.Collections;
using Caldedex.Vap.Runtime.Base.BusinessLogic;
using Caldedex.Vap.Runtime.DataLayer.Article;

namespace Caldedex.Vap.Runtime.BusinessLogic
{
    /// <summary>
    /// Custom DataObject Manager class. Implement all methods within this class.
    /// </summary>
    public class DboManager : DboManagerBase
    {
        /// <summary>
        /// Replaces the language suffix placeholder.
        /// </summary>
        /// <param name="query">The current sql statement.</param>
        /// <returns>The sql statement with substituted language suffix constants.</returns>
        private static string ReplaceLanguageSuffixPlaceholder(string query)
        {
            string languageSuffix = AppHost.Host.Current.Settings.UserLanguage;

            if (languageSuffix.ToLower() == "en") // "en" is the default.
            {
                languageSuffix = String.Empty; // Don't add a suffix for English.
            }
            else
            {
                languageSuffix = String.Format("_{0}", languageSuffix);
            }

            return query.Replace("{LanguageSuffix}", languageSuffix);
        }

        /// <summary>
        /// Clears the table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public static void ClearTable(string tableName)
        {
            AppHost.Host.Current.DataQuerier.ExecuteNonQuery(String.Format("DELETE FROM {0}", tableName));
        }

        /// <summary>
        /// Gets the highest order position.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        public int GetHighestOrderPosition(string tableName)
        {
            return ConvertHelper.ToInt32(AppHost.Host.Current.DataQuerier.ExecuteValue(String.Format("SELECT MAX(OrderPosition) FROM {0}", tableName)));
        }

        #region Accessory

        /// <summary>
        /// Gets Accessories by ArticleID.
        /// </summary>
        /// <param name="articleID">The article ID.</param>
        /// <returns>Accessories as array, null if there are no Accessories.</returns>
        public Caldedex.Runtime.DataLayer.Misc.Accessory[] GetAccessoriesByArticleID(int articleID)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT     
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

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ArticleID", articleID));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.Accessory>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Accessories")));
        }

        /// <summary>
        /// Gets a Accessory by ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Misc.Accessory GetAccessoryByID(int id)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM Accessories WHERE ID=@ID";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ID", id));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.Accessory>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("Accessories")));
        }

        /// <summary>
        /// Gets a Accessory by ArticleID and AccessoryTextBlockID.
        /// </summary>
        /// <param name="articleID">The article ID.</param>
        /// <param name="accessoryTextBlockID">The accessory text block ID of the accessory.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Misc.Accessory GetAccessoryByArticleIDAndAccessoryTextBlockID(int articleID, int accessoryTextBlockID)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM Accessories WHERE ArticleID=@ArticleID AND AccessoryTextBlockID=@AccessoryTextBlockID";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ArticleID", articleID),
                querier.CreateParameter("@AccessoryTextBlockID", accessoryTextBlockID));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.Accessory>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("Accessories")));
        }

        /// <summary>
        /// Gets a AccessoryTextBlock by ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Misc.AccessoryTextBlock GetAccessoryTextBlockByID(int id)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM AccessoryTextBlocks WHERE ID=@ID";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ID", id));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.AccessoryTextBlock>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("AccessoryTextBlocks")));
        }

        #endregion Accessory

        #region Article

        /// <summary>
        /// Gets a Article by ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.Article GetArticleByID(int id)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM Articles WHERE ID = @ID";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ID", id));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by Description1.
        /// </summary>
        /// <param name="description1">The Article description1.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.Article GetArticleByDescription1(string description1)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM Articles WHERE Description1=@Description1";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@Description1", description1));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by VapMotor.
        /// </summary>
        /// <param name="vapMotorID">The VapMotor ID.</param>
        /// <returns>A collection of articles that are within the supplied range, null if there are no Articles.</returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByVapMotorID(int vapMotorID)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT * FROM Articles
	                    WHERE ID IN
	                    (
		                    SELECT ArticleID
		                    FROM VapMotorsArticles
		                    WHERE VapMotorID=@VapMotorID
	                    )";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@VapMotorID", vapMotorID));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by size and category id.
        /// </summary>
        /// <param name="size">The article size.</param>
        /// <param name="categoryID">The category ID.</param>
        /// <returns>
        /// A collection of articles that are within the supplied range, null if there are no Articles.
        /// </returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByArticleSizeAndCategoryID(string size, int categoryID, VisibleType type)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM Articles WHERE ArticleCategoryID = @ArticleCategoryID AND Size = @Size ";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ArticleCategoryID", categoryID),
                querier.CreateParameter("@Size", size));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by size and category id.
        /// </summary>
        /// <param name="size">The article size.</param>
        /// <param name="categoryID">The category ID.</param>
        /// <returns>
        /// A collection of articles that are within the supplied range, null if there are no Articles.
        /// </returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByArticleSizeAndCategoryIDAndStrokeVolume(string size, int categoryID, decimal strokeVolume, VisibleType type)
        {
            if (strokeVolume <= 0)
            {
                return GetArticlesByArticleSizeAndCategoryID(size, categoryID, type);
            }

            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT * FROM Articles 
                    WHERE ArticleCategoryID = @ArticleCategoryID AND 
                    Size = @Size AND 
                    ( StrokeVolume = @StrokeVolume OR StrokeVolumeCCM = @StrokeVolume)";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ArticleCategoryID", categoryID),
                querier.CreateParameter("@Size", size),
                querier.CreateParameter("@StrokeVolume", (decimal)strokeVolume)
                );

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Resolves the ghost links.
        /// </summary>
        /// <param name="articlesWithGhostLinks">The articles with ghost links.</param>
        /// <returns></returns>
        public static Caldedex.Runtime.DataLayer.Article.Article[] ResolveGhostLinks(Caldedex.Runtime.DataLayer.Article.Article[] articlesWithGhostLinks)
        {
            if (articlesWithGhostLinks == null || articlesWithGhostLinks.Length <= 0)
            {
                return articlesWithGhostLinks;
            }

            ArrayList result = new ArrayList(articlesWithGhostLinks.Length);

            foreach (Caldedex.Runtime.DataLayer.Article.Article article in articlesWithGhostLinks)
            {
                result.Add(article.EffectiveGhostLinkedArticle);
            }

            return (Caldedex.Runtime.DataLayer.Article.Article[])result.ToArray(typeof(Caldedex.Runtime.DataLayer.Article.Article));
        }

        /// <summary>
        /// Gets a Article by ProductGroup.
        /// </summary>
        /// <param name="productGroupID">The ProductGroup ID.</param>
        /// <returns>
        /// A collection of articles that are within the supplied range, null if there are no Articles.
        /// </returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByProductGroupID(int productGroupID)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;
            
            string sqlStatement = @"SELECT * 
                    FROM Articles 
                    WHERE 
                    IsVisibleVap = 1 AND
                    ProductGroupID = @ProductGroupID 
                    ORDER BY Description1";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ProductGroupID", productGroupID));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by ObjectID of a ProductGroup entitity.
        /// </summary>
        /// <param name="productGroupObjectID">The object Id of the productgroup object.</param>
        /// <returns>
        /// A collection of articles that are within the supplied range, null if there are no Articles.
        /// </returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByProductGroupObjectID(string productGroupObjectID)
        {
            if (String.IsNullOrWhiteSpace(productGroupObjectID))
            {
                return new Caldedex.Runtime.DataLayer.Article.Article[] { };
            }

            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;
            
            string sqlStatement = @"SELECT * FROM Articles,ProductGroups 
                    WHERE Articles.ProductGroupID = ProductGroups.ID AND 
                    ProductGroups.ObjectID = @ObjectID AND
                    Articles.IsVisibleVap = 1
                    ORDER BY Description1";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ObjectID", productGroupObjectID));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets the articles by search term.
        /// </summary>
        /// <param name="term">The term.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesBySearchTerm(string term)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT * FROM Articles WHERE
		            PartNumber LIKE '%' + @SearchText + '%' OR 
                    Description1 LIKE '%' + @SearchText + '%' OR 
                    FreeText LIKE '%' + @SearchText + '%' 
		            ORDER BY OrderPosition, Description1, PartNumber";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@SearchText", term));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by size and productGroup.
        /// </summary>
        /// <param name="productGroupID">The productGroup ID.</param>
        /// <param name="size">The article size.</param>
        /// <returns>
        /// A collection of articles that are within the supplied range, null if there are no Articles.
        /// </returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByArticleSizeAndProductGroup(int productGroupID, string size)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT * FROM Articles 
                    WHERE IsVisibleVap=1 AND
                    ProductGroupID=@ProductGroupID AND 
                    Size=@ArticleSize 
                    ORDER BY OrderPosition, Description1, PartNumber";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ProductGroupID", productGroupID),
                querier.CreateParameter("@ArticleSize", size));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets a Article by size.
        /// </summary>
        /// <param name="size">The article size.</param>
        /// <returns>
        /// A collection of articles that are within the supplied range, null if there are no Articles.
        /// </returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByArticleSize(string size)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT * FROM Articles 
                    WHERE IsVisibleVap=1 AND
                    Size=@ArticleSize 
                    ORDER BY OrderPosition, Description1, PartNumber";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ArticleSize", size));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("Articles")));
        }

        /// <summary>
        /// Gets the article by part number.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <param name="ghostArticleState">The ghost article state.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.Article GetArticleByPartNumber(string partNumber, GhostArticleState ghostArticleState)
        {
			string sqlStatement;

			switch (ghostArticleState)
			{
				case GhostArticleState.Master:
					sqlStatement =
						@"SELECT * 
					FROM Articles 
					WHERE PartNumber=@PartNumber
					AND (GhostPointerToArticleID IS NULL OR GhostPointerToArticleID<=0)";
					break;

				case GhostArticleState.Ghost:
				default:
					sqlStatement =
						@"SELECT * 
					FROM Articles 
					WHERE PartNumber=@PartNumber
					AND (GhostPointerToArticleID>0)";
					break;
			}

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Article.Article>(AppHost.Host.Current.DataQuerier.ExecuteRow(sqlStatement, AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@PartNumber", partNumber))));
        }

		/// <summary>
		/// Gets the  all articles.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Article.Article[] GetAllArticles()
        {
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(AppHost.Host.Current.DataQuerier.ExecuteTable("SELECT * FROM Articles",
                AppHost.Host.Current.DataQuerier.CreateParameterCollection()));
        }

        /// <summary>
        /// Gets the all articles for internet.
        /// </summary>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.Article[] GetAllArticlesForInternet()
        {
            // First copy all relevant articles to temporary table ArticlesForExport.
            CopyArticlesForExport();

            DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                String.Format(@"EXECUTE GetAllArticlesForInternet"));

            if (dataTable == null)
            {
                return null;
            }

            ArrayList objectList = new ArrayList(dataTable.Rows.Count);

            foreach (DataRow row in dataTable.Rows)
            {
                Caldedex.Runtime.DataLayer.Article.Article objectToLoad = new Caldedex.Runtime.DataLayer.Article.Article();
                objectToLoad.Load(row);

                if (!objectToLoad.IsEmpty)
                {
                    objectList.Add(objectToLoad);
                }
            }

            if (objectList.Count == 0)
            {
                return null;
            }

            return (Caldedex.Runtime.DataLayer.Article.Article[])objectList.ToArray(typeof(Caldedex.Runtime.DataLayer.Article.Article));
        }

        /// <summary>
        /// Gets the  all articles for printed catalogue.
        /// </summary>
        /// <value></value>
        public static Caldedex.Runtime.DataLayer.Article.Article[] AllArticlesForPrintedCatalogue
        {
            get
            {
                // First copy all relevant articles to temporary table ArticlesForExport.
                AppHost.Host.Current.DboManager.CopyArticlesForExport();

                DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    String.Format(@"EXECUTE GetAllArticlesForPrintedCatalogue"));

                if (dataTable == null)
                {
                    return null;
                }

                ArrayList objectList = new ArrayList(dataTable.Rows.Count);

                foreach (DataRow row in dataTable.Rows)
                {
                    Caldedex.Runtime.DataLayer.Article.Article objectToLoad = new Caldedex.Runtime.DataLayer.Article.Article();
                    objectToLoad.Load(row);

                    if (!objectToLoad.IsEmpty)
                    {
                        objectList.Add(objectToLoad);
                    }
                }

                if (objectList.Count <= 0)
                {
                    return null;
                }

                return (Caldedex.Runtime.DataLayer.Article.Article[])objectList.ToArray(typeof(Caldedex.Runtime.DataLayer.Article.Article));
            }
        }

        /// <summary>
        /// Copies the articles for export.
        /// </summary>
        public void CopyArticlesForExport()
        {
            AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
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
                )");
        }

        /// <summary>
        /// Gets the  all articles for Vap.
        /// </summary>
        public Caldedex.Runtime.DataLayer.Article.Article[] AllArticlesForVap
        {
            get
            {
                // First copy all relevant articles to temporary table ArticlesForExport.
                CopyArticlesForExport();

                return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.Article>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                    @"SELECT * FROM ArticlesForExport WHERE IsVisibleVap=1"));
            }
        }

        /// <summary>
        /// Gets the product group articles.
        /// </summary>
        /// <param name="group">ProductGroup</param>
        /// <returns>List with articles for this ProductGroup.</returns>
        public static Caldedex.Runtime.DataLayer.Article.Article[] GetProductGroupArticles(ProductGroup group)
        {
            DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                String.Format(@"EXECUTE GetProductGroupArticles 
				@ProductGroupID={0}",
                group.ID));

            if (dataTable == null)
            {
                return null;
            }

            ArrayList objectList = new ArrayList(dataTable.Rows.Count);

            foreach (DataRow row in dataTable.Rows)
            {
                Caldedex.Runtime.DataLayer.Article.Article objectToLoad = new Caldedex.Runtime.DataLayer.Article.Article();
                objectToLoad.Load(row);

                if (!objectToLoad.IsEmpty)
                {
                    objectList.Add(objectToLoad);
                }
            }

            if (objectList.Count == 0)
            {
                return null;
            }

            return (Caldedex.Runtime.DataLayer.Article.Article[])objectList.ToArray(typeof(Caldedex.Runtime.DataLayer.Article.Article));
        }
        /// <summary>
        /// Gets the new imported articles based on the CreatedAt timestamp.
        /// </summary>
        /// <value>The new imported articles.</value>
        public static Caldedex.Runtime.DataLayer.Article.Article[] NewImportedArticles
        {
            get
            {
                DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    String.Format(@"EXECUTE GetNewImportedArticles"));

                if (dataTable == null)
                {
                    return null;
                }

                ArrayList objectList = new ArrayList(dataTable.Rows.Count);

                foreach (DataRow row in dataTable.Rows)
                {
                    Caldedex.Runtime.DataLayer.Article.Article objectToLoad = new Caldedex.Runtime.DataLayer.Article.Article();
                    objectToLoad.Load(row);

                    if (!objectToLoad.IsEmpty)
                    {
                        objectList.Add(objectToLoad);
                    }
                }

                if (objectList.Count == 0)
                {
                    return null;
                }

                return (Caldedex.Runtime.DataLayer.Article.Article[])objectList.ToArray(typeof(Caldedex.Runtime.DataLayer.Article.Article));
            }
        }

        /// <summary>
        /// Gets the articles by wildcard search query string.
        /// </summary>
        /// <param name="description1Wildcard">The description1 wildcard.</param>
        /// <returns></returns>
        public static Caldedex.Runtime.DataLayer.Article.Article[] GetArticlesByDescription1Wildcard(string description1Wildcard)
        {
            DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                String.Format(@"SELECT * FROM {0} WHERE Description1 LIKE @Description1Wildcard",
                Caldedex.Runtime.DataLayer.Article.Article.TableName),
                AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                AppHost.Host.Current.DataQuerier.CreateParameter("@Description1Wildcard", description1Wildcard, NullBehaviour.AllowConvertToDbNull)));

            if (dataTable == null)
            {
                return null;
            }

            ArrayList objectList = new ArrayList(dataTable.Rows.Count);

            foreach (DataRow row in dataTable.Rows)
            {
                Caldedex.Runtime.DataLayer.Article.Article objectToLoad = new Caldedex.Runtime.DataLayer.Article.Article();
                objectToLoad.Load(row);

                if (!objectToLoad.IsEmpty)
                {
                    objectList.Add(objectToLoad);
                }
            }

            if (objectList.Count == 0)
            {
                return null;
            }

            return (Caldedex.Runtime.DataLayer.Article.Article[])objectList.ToArray(typeof(Caldedex.Runtime.DataLayer.Article.Article));
        }

        /// <summary>
        /// Gets the articles to release based on the LastModifiedAt timestamp.
        /// </summary>
        /// <value>A collection of articles to release or null if there are none.</value>
        public static Caldedex.Runtime.DataLayer.Article.Article[] ArticlesToRelease
        {
            get
            {

                DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    String.Format(@"EXECUTE GetArticlesToRelease"));

                if (dataTable == null)
                {
                    return null;
                }

                List<Caldedex.Runtime.DataLayer.Article.Article> objectList = new List<Caldedex.Runtime.DataLayer.Article.Article>();

                foreach (DataRow row in dataTable.Rows)
                {
                    Caldedex.Runtime.DataLayer.Article.Article objectToLoad = new Caldedex.Runtime.DataLayer.Article.Article();
                    objectToLoad.Load(row);

                    if (!objectToLoad.IsEmpty)
                    {
                        objectList.Add(objectToLoad);
                    }
                }

                if (objectList.Count == 0)
                {
                    return null;
                }

                return objectList.ToArray();
            }
        }

        public static void RecalcAllCalculatedTechnicalDataValues()
        {
            Caldedex.Runtime.DataLayer.Article.Article[] articles = AppHost.Host.Current.DboManager.GetAllArticles();

            if (articles == null)
            {
                return;
            }

            LogCentral.Current.LogInfo(string.Format("Calculating technical data values for {0} articles...", articles.Length));

            int count = 1;

            foreach (Caldedex.Runtime.DataLayer.Article.Article article in articles)
            {
                LogCentral.Current.LogInfo(string.Format("{0}. Calculating technical data values for article '{1}'.", count, article));

                article.RecalcCalculatedTechnicalDataValues();

                ++count;
            }
        }

        #endregion Article

        #region ArticleCategory

        /// <summary>
        /// Gets the ArticleCategory by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.ArticleCategory GetArticleCategoryByID(int id)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM ArticleCategories WHERE ID = @ID";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ID", id));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Article.ArticleCategory>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("ArticleCategories")));
        }

        /// <summary>
        /// Gets all article categories.
        /// </summary>
        /// <value>The all article categories.</value>
        public Caldedex.Runtime.DataLayer.Article.ArticleCategory[] GetAllArticleCategories()
        {
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.ArticleCategory>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                @"SELECT * FROM ArticleCategories 
                    ORDER BY OrderPosition, IsDefaultCategory 
                    DESC, Name_de", new DataCacheInformation("ArticleCategories")));
        }

        /// <summary>
        /// Gets the distinct article categories by product group ID.
        /// </summary>
        /// <param name="productGroupID">The product group ID.</param>
        /// <returns>A list with distinct article categories.</returns>
        public Caldedex.Runtime.DataLayer.Article.ArticleCategory[] GetDistinctArticleCategoriesByProductGroupID(int productGroupID)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = @"SELECT * 
				    FROM ArticleCategories 
				    WHERE ID IN
				    (
					    SELECT ArticleCategoryID
					    FROM Articles
					    WHERE ProductGroupID=@ProductGroupID
				    )
				    ORDER BY OrderPosition, IsDefaultCategory DESC, Name_de";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ProductGroupID", productGroupID));

            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.ArticleCategory>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("ArticleCategories")));
        }

        #endregion ArticleCategory

        #region ArticleType

        /// <summary>
        /// Gets the article type by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The article type or null if the id is not valid.</returns>
        public Caldedex.Runtime.DataLayer.Article.ArticleType GetArticleTypeByID(int id)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM ArticleTypes WHERE ID= @ID";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@ID", id));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Article.ArticleType>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("ArticleTypes")));
        }

        /// <summary>
        /// Gets the article type by type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Article.ArticleType GetArticleTypeByType(int type)
        {
            IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

            string sqlStatement = "SELECT * FROM ArticleTypes WHERE Type= @Type";

            IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                querier.CreateParameter("@Type", type));

            return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Article.ArticleType>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("ArticleTypes")));
        }

        /// <summary>
        /// Gets all article types.
        /// </summary>
        /// <value>The all article types.</value>
        public Caldedex.Runtime.DataLayer.Article.ArticleType[] GetAllArticleTypes()
        {
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Article.ArticleType>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                "SELECT * FROM ArticleTypes ORDER BY Type", new DataCacheInformation("ArticleTypes")));
        }

        #endregion ArticleType

        #region ArticleSize

        /// <summary>
        /// Gets the article sizes by product group ID.
        /// </summary>
        /// <param name="productGroupID">The product group ID.</param>
        /// <returns></returns>
        public Caldedex.Vap.Runtime.DataLayer.Article.ArticleSize[] GetArticleSizesByProductGroupID(int productGroupID)
        {
            return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Article.ArticleSize>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                @"SELECT Size, ProductGroupID, ArticleCategoryID
	                FROM 
	                (
		                SELECT 
			                Size, ProductGroupID, ArticleCategoryID, MIN(OrderPosition) AS NewOrderPosition
		                FROM 
			                Articles
		                WHERE
                            IsVisibleVap = 1 AND
			                ProductGroupID=@ProductGroupID
		                GROUP BY 
			                Size,ProductGroupID, ArticleCategoryID
	                ) as x
	                ORDER BY NewOrderPosition",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                                AppHost.Host.Current.DataQuerier.CreateParameter("@ProductGroupID", productGroupID))));
        }

		/// <summary>
		/// Gets the distinct article sizes by product group and product group category.
		/// </summary>
		/// <param name="productGroupID">The product group ID.</param>
		/// <param name="articleCategoryID">The article category ID.</param>
		/// <returns>A list of article sizes.</returns>
		public Caldedex.Vap.Runtime.DataLayer.Article.ArticleSize[] GetDistinctArticleSizesByProductGroupIDAndArticleCategoryID(int productGroupID, int articleCategoryID)
		{
			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Article.ArticleSize>(AppHost.Host.Current.DataQuerier.ExecuteTable(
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
                            IsVisibleInternet=1
                        GROUP BY 
                            Size,ProductGroupID, ArticleCategoryID
                    ) as x
                    ORDER BY NewOrderPosition",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ProductGroupID", productGroupID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleCategoryID", articleCategoryID))));
		}
		#endregion ArticleSize

        #region CertificationType

        /// <summary>
        /// Gets the certification types by article ID and refrigerant ashrae name.
        /// </summary>
        /// <param name="articleID">The article ID.</param>
        /// <param name="ashrae">The ashrae code of the refrigerant.</param>
        /// <returns></returns>
        public Caldedex.Runtime.DataLayer.Misc.CertificationType[] GetCertificationTypesByArticleIDAndRefrigerantAshrae(int articleID, string ashrae)
        {
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.CertificationType>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                @"SELECT * 
	                FROM CertificationTypes
	                WHERE ID IN
	                (
		                SELECT CertificationID
		                FROM Certifications,VapRefrigerants
		                WHERE RefrigerantID = VapRefrigerants.ID
                        AND ArticleID = @ArticleID
		                AND VapRefrigerants.Ashrae = @Ashrae
	                )",
            AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", articleID),
                AppHost.Host.Current.DataQuerier.CreateParameter("@Ashrae", ashrae))));
        }

        #endregion CertificationType

        #region DocumentationFile

        /// <summary>
        /// Gets the documentation file by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>Documentation file or null if not found.</returns>
		public Caldedex.Runtime.DataLayer.Documentation.DocumentationFile GetDocumentationFileByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Documentation.DocumentationFile>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM DocumentationFiles WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets the global documentation files.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Documentation.DocumentationFile[] GetGlobalDocumentationFiles()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Documentation.DocumentationFile>(AppHost.Host.Current.DataQuerier.ExecuteTable(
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
		/// Gets the documentation files by search text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Documentation.DocumentationFile[] GetDocumentationFilesBySearchText(string text)
		{
			string sqlStatement = ReplaceLanguageSuffixPlaceholder(
				@"SELECT DocumentationFiles.* FROM DocumentationFiles INNER JOIN DocumentationTypes ON DocumentationFiles.DocumentationTypeID = DocumentationTypes.ID 
                WHERE DocumentationFiles.Name{LanguageSuffix} LIKE '%' + @SearchText + '%' ");

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Documentation.DocumentationFile>(AppHost.Host.Current.DataQuerier.ExecuteTable(sqlStatement, AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@SearchText", text, NullBehaviour.AllowConvertToDbNull))));
		}


        /// <summary>
        /// Gets all documentation files.
        /// </summary>
        /// <value>The all documentation files.</value>
        public Caldedex.Runtime.DataLayer.Documentation.DocumentationFile[] GetAllDocumentationFiles()
        {
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Documentation.DocumentationFile>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                "SELECT * FROM DocumentationFiles ORDER BY DocumentationTypeID, OrderPosition, DocumentNumber"));
        }

        /// <summary>
        /// Gets the documentation language by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
		public Caldedex.Runtime.DataLayer.Documentation.DocumentationLanguage GetDocumentationLanguageByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Documentation.DocumentationLanguage>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM DocumentationLanguages WHERE ID= @ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		#endregion DocumentationFile

		#region FootnoteTextBlock

		/// <summary>
		/// Gets the FootnoteTextBlock by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock GetFootnoteTextBlockByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM FootnoteTextBlocks WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets the footnote text blocks by TextBlock type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
        public Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock[] GetFootnoteTextBlocksByType(Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock.TypeEnum type)
		{
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM FootnoteTextBlocks WHERE Type=@Type ORDER BY Type",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@Type", (int)type))));
		}

		/// <summary>
		/// Gets all footnote text blocks.
		/// </summary>
		/// <value>The all footnote text blocks.</value>
        public Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock[] GetAllFootnoteTextBlocks()
		{
            return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.FootnoteTextBlock>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                "SELECT * FROM FootnoteTextBlocks ORDER BY Type",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection()));
		}

		#endregion FootnoteTextBlock

		#region TextResource

		/// <summary>
		/// Gets all text resource types.
		/// </summary>
		/// <value>The all text resource types.</value>
		public Caldedex.Runtime.DataLayer.Misc.TextResourceType[] GetAllTextResourceTypes()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.TextResourceType>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM TextResourcesTypes",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection()));
		}

		/// <summary>
		/// Gets the text resource type by the object id.
		/// </summary>
		/// <param name="objectID">The object id.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.TextResourceType GetTextResourceTypeByObjectID(string objectID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.TextResourceType>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TextResourcesTypes WHERE ObjectID = @ObjectID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ObjectID", objectID))));
		}

		/// <summary>
		/// Gets the text resource by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.TextResource GetTextResourceByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.TextResource>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TextResources WHERE ID = @ID ",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}
		
		/// <summary>
		/// Gets the text resources by type id.
		/// </summary>
		/// <param name="typeID">The type id.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.TextResource[] GetTextResourcesByTypeID(int typeID)
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.TextResource>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM TextResources WHERE TypeID = @TypeID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@TypeID", typeID))));
		}
		#endregion

		#region StringResource

		/// <summary>
		/// Gets a StringResource by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.StringResource GetStringResourceByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.StringResource>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM StringResources WHERE _ID = @ID ",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets a StringResource by objectID.
		/// </summary>
		/// <param name="objectID">The objectID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.StringResource GetStringResourceByObjectID(int objectID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.StringResource>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM StringResources WHERE ID = @ID ",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", objectID))));
		}

		/// <summary>
		/// Gets all string resources.
		/// </summary>
		/// <value>The all string resources.</value>
		public Caldedex.Runtime.DataLayer.Misc.StringResource[] GetAllStringResources()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.StringResource>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM StringResources ORDER BY ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection()));
		}
		#endregion

		#region ShipmentVolume

		/// <summary>
		/// Gets a ShipmentVolume by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.ShipmentVolume GetShipmentVolumeByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.ShipmentVolume>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ShipmentVolumes WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets a ShipmentVolume by ArticleID and ShipmentVolumeTextBlockID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <param name="shipmentVolumeTextBlockID">The shipmentVolume text block ID of the shipmentVolume.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.ShipmentVolume GetShipmentVolumeByArticleIDAndShipmentVolumeTextBlockID(int articleID, int shipmentVolumeTextBlockID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.ShipmentVolume>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ShipmentVolumes WHERE ArticleID=@ArticleID AND ShipmentVolumeTextBlockID=@ShipmentVolumeTextBlockID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", articleID),
				AppHost.Host.Current.DataQuerier.CreateParameter("@ShipmentVolumeTextBlockID", shipmentVolumeTextBlockID))));
		}

		/// <summary>
		/// Gets ShipmentVolumes by ArticleID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <returns>ShipmentVolumes as array, null if there are no ShipmentVolumes.</returns>
		public Caldedex.Runtime.DataLayer.Misc.ShipmentVolume[] GetShipmentVolumesByArticleID(int articleID)
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.ShipmentVolume>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				@"SELECT ShipmentVolumes.*
	                FROM ShipmentVolumes INNER JOIN ShipmentVolumeTextBlocks ON ShipmentVolumes.ShipmentVolumeTextBlockID = ShipmentVolumeTextBlocks.ID
	                WHERE ArticleID = @ArticleID
                    ORDER BY ShipmentVolumeTextBlocks.OrderPosition",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", articleID))));
		}

		/// <summary>
		/// Gets the ShipmentVolumeTextBlock by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.ShipmentVolumeTextBlock GetShipmentVolumeTextBlockByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.ShipmentVolumeTextBlock>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ShipmentVolumeTextBlocks WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets the ShipmentVolumeTextBlock by text_de.
		/// </summary>
		/// <param name="text_de">The Text_de.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.ShipmentVolumeTextBlock GetShipmentVolumeTextBlockByTextDeIntelli(string text_de)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.ShipmentVolumeTextBlock>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ShipmentVolumeTextBlocks WHERE Text_de = @Text_de",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@Text_de", text_de))));
		}

		#endregion

		#region User

		/// <summary>
		/// Gets the User by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.User GetUserByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.User>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM Users WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets the user by login name.
		/// </summary>
		/// <param name="loginName">Name of the login.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.User GetUserByLoginName(string loginName)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.User>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM Users WHERE LoginName=@LoginName",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@LoginName", loginName))));
		}

		/// <summary>
		/// Gets the User by LoginName and Password.
		/// </summary>
		/// <param name="loginName">The login name.</param>
		/// <param name="password">The password.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.User GetUserByLoginNameAndPassword(string loginName, string password)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.User>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM Users WHERE LoginName=@LoginName AND Password=@Password",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@LoginName", loginName),
				AppHost.Host.Current.DataQuerier.CreateParameter("@Password", password, NullBehaviour.ConvertEmptyStringToDbNull))));
		}

		#endregion

		#region InterfaceType

		/// <summary>
		/// Gets all InterfaceTypes.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.InterfaceType[] GetAllInterfaceTypes()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.InterfaceType>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM InterfaceTypes ORDER BY OrderPosition"));
		}

		/// <summary>
		/// Gets an InterfaceType by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.InterfaceType GetInterfaceTypeByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.InterfaceType>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM InterfaceTypes WHERE ID= @ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets an InterfaceType by Shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut of the InterfaceType.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.InterfaceType GetInterfaceTypeByShortcut(string shortcut)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.InterfaceType>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM InterfaceTypes WHERE Shortcut= @Shortcut",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@Shortcut", shortcut))));
		}

		/// <summary>
		/// Gets an InterfaceType by Shortcut and German title.
		/// </summary>
		/// <param name="shortcut">The shortcut of the InterfaceType.</param>
		/// <param name="title">The German title of the InterfaceType.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.InterfaceType GetInterfaceTypeByShortcutAndTitleDeIntelli(string shortcut, string title)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.InterfaceType>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM InterfaceTypes WHERE Shortcut= @Shortcut AND Title_de = @Title_de",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@Shortcut", shortcut),
				AppHost.Host.Current.DataQuerier.CreateParameter("@Title_de", title))));
		}

		/// <summary>
		/// Gets all InterfaceValues by ArticleID ordered by orderposition.
		/// </summary>
		/// <param name="articleID">The articles ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.InterfaceValue[] InterfaceValuesByArticleID(int articleID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM InterfaceValues
 	                INNER JOIN
                        InterfaceTypes ON 
		                InterfaceValues.InterfaceTypeID = InterfaceTypes.ID
	                WHERE
		                InterfaceValues.ArticleID = @ArticleID
	                ORDER BY 
		                InterfaceTypes.OrderPosition,
		                InterfaceValues.ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", articleID));

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.InterfaceValue>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("InterfaceValues")));
		}

		#endregion

		#region ProductGroup

		/// <summary>
		/// Gets all product groups.
		/// </summary>
		/// <value>The all product groups.</value>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup[] GetAllProductGroups()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM ProductGroups ORDER BY OrderPosition, Title", new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation(Zeta.EnterpriseLibrary.Data.Caching.DataCacheUsage.Use)));
		}

		/// <summary>
		/// Gets the product group by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns>Zero or one product group by its supplied id.</returns>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup GetProductGroupByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ProductGroups WHERE ID= @ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id)), new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation(Zeta.EnterpriseLibrary.Data.Caching.DataCacheUsage.Use)));
		}

		/// <summary>
		/// Gets the product group by title.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <returns>
		/// Zero or one product group by its supplied title.
		/// </returns>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup GetProductGroupByTitle(string title)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ProductGroups WHERE Title= @Title",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@Title", title)), new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation(Zeta.EnterpriseLibrary.Data.Caching.DataCacheUsage.Use)));
		}

		/// <summary>
		/// Gets the ProductGroup by ObjectID.
		/// </summary>
		/// <param name="objectID">The ObjectID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup GetProductGroupByObjectID(string objectID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM ProductGroups WHERE ObjectID= @ObjectID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ObjectID", objectID)),new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation(Zeta.EnterpriseLibrary.Data.Caching.DataCacheUsage.Use)));
		}

		/// <summary>
		/// Gets the product group subgroups.
		/// </summary>
		/// <param name="parentID">The parent id.</param>
		/// <param name="type">The type.</param>
		/// <returns>A list of product groups for this parent id.</returns>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup[] GetProductGroupsByParentID(int parentID, VisibleType type)
		{
			string sqlStatement;

			switch (type)
			{
				case VisibleType.Internet:
					sqlStatement = "SELECT * FROM ProductGroups WHERE IsVisibleInternet = 1 AND ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;

				case VisibleType.Vap:
					sqlStatement = "SELECT * FROM ProductGroups WHERE IsVisibleVap = 1 AND ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;

				case VisibleType.Print:
					sqlStatement = "SELECT * FROM ProductGroups WHERE IsVisiblePrintedCatalogue = 1 AND ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;

				case VisibleType.All:
				default:
					sqlStatement = "SELECT * FROM ProductGroups WHERE ParentID = @ParentID ORDER BY OrderPosition, Title";
					break;
			}

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				sqlStatement,
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ParentID", parentID)), new Zeta.EnterpriseLibrary.Data.Caching.DataCacheInformation(Zeta.EnterpriseLibrary.Data.Caching.DataCacheUsage.Use)));
		}

		/// <summary>
		/// Gets the product groups visible root internet.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup[] GetProductGroupsVisibleRootInternet()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR
		                ParentID IS NULL) AND
		                IsVisibleInternet=1
	                ORDER BY 
		                OrderPosition,
		                Title"));
		}

		/// <summary>
		/// Gets the product groups visible root.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup[] GetProductGroupsRootVisibleVap()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR
		                ParentID IS NULL) AND
		                IsVisibleVap=1
	                ORDER BY 
		                OrderPosition,
		                Title"));
		}

		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup[] GetProductGroupsRoot(VisibleType type)
		{
			string sqlStatement;

			switch (type)
			{
				case VisibleType.Internet:
					sqlStatement = "SELECT * FROM ProductGroups WHERE (ParentID=0 OR ParentID IS NULL) AND IsVisibleInternet=1 ORDER BY OrderPosition, Title";
					break;

				case VisibleType.Vap:
					sqlStatement = "SELECT * FROM ProductGroups WHERE (ParentID=0 OR ParentID IS NULL) AND IsVisibleVap=1 ORDER BY OrderPosition, Title";
					break;

				case VisibleType.Print:
					sqlStatement = "SELECT * FROM ProductGroups WHERE (ParentID=0 OR ParentID IS NULL) AND IsVisiblePrintedCatalogue=1 ORDER BY OrderPosition, Title";
					break;

				case VisibleType.All:
				default:
					sqlStatement = "SELECT * FROM ProductGroups WHERE (ParentID=0 OR ParentID IS NULL) ORDER BY OrderPosition, Title";
					break;
			}

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				sqlStatement));
		}

		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup[] GetProductGroupsRootByArticleType(VisibleType type, int articleType)
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				@"SELECT * 
                    FROM ProductGroups 
                    WHERE 
		                (ParentID=0 OR ParentID IS NULL) AND
                        ArticleType = @ArticleType
	                ORDER BY 
		                OrderPosition,
		                Title",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
						AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleType", articleType))));
		}

		#endregion ProductGroup

		#region TechnicalDataDescription

		/// <summary>
		/// Gets the technical data description by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataDescription GetTechnicalDataDescriptionByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataDescription>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TechnicalDataDescriptions WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets the technical data description by description objectID.
		/// </summary>
		/// <param name="objectID">The objectID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataDescription GetTechnicalDataDescriptionByObjectID(string objectID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataDescription>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TechnicalDataDescriptions WHERE ObjectID=@ObjectID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ObjectID", objectID))));
		}

		/// <summary>
		/// Gets technical data description array by technicalDataGroup.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataDescription[] GetTechnicalDataDescriptionByTechnicalDataGroup(TechnicalDataGroup group)
		{
			if (group == null)
			{
				return null;
			}

			return GetTechnicalDataDescriptionByTechnicalDataGroupID(group.ID);
		}

		/// <summary>
		/// Gets technical data description array by technicalDataGroupID.
		/// </summary>
		/// <param name="TechnicalDataGroupID">The Technical Datagroup ID.</param>
		/// <returns></returns>
		public TechnicalDataDescription[] GetTechnicalDataDescriptionByTechnicalDataGroupID(int TechnicalDataGroupID)
		{
			return LoadArrayFromTable<TechnicalDataDescription>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM TechnicalDataDescriptions WHERE TechnicalDataGroupID=@TechnicalDataGroupID ORDER BY OrderPosition",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@TechnicalDataGroupID", TechnicalDataGroupID))));
		}

		/// <summary>
		/// Gets the technical data group by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataGroup GetTechnicalDataGroupByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataGroup>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TechnicalDataGroups WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets all technical data groups.
		/// </summary>
		/// <value>The all technical data groups.</value>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataGroup[] GetAllTechnicalDataGroups()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM TechnicalDataGroups ORDER BY OrderPosition",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection()));
		}

		/// <summary>
		/// Gets the technical data group by its German title.
		/// </summary>
		/// <param name="titleDE">The German title.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataGroup GetTechnicalDataGroupByTitleDE(string titleDE)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataGroup>(AppHost.Host.Current.DataQuerier.ExecuteRow(
			   "SELECT * FROM TechnicalDataGroups WHERE Title_de=@Title_de",
			   AppHost.Host.Current.DataQuerier.CreateParameterCollection(
			   AppHost.Host.Current.DataQuerier.CreateParameter("@Title_de", titleDE))));
		}
		#endregion TechnicalDataDescription

		#region TechnicalDataValue

		/// <summary>
		/// Gets all TechnicalDataValues.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue[] GetAllTechnicalDataValues()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM TechnicalDataValues",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection()));
		}

		/// <summary>
		/// Gets a TechnicalDataValue by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue GetTechnicalDataValueByID(int id)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TechnicalDataValues WHERE ID=@ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID", id))));
		}

		/// <summary>
		/// Gets a TechnicalDataValue by ArticleID and TechnicalDataDescriptionID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <param name="technicaldatadescriptionID">The technicaldatadescriptionID of the TechnicalDataValue.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue GetTechnicalDataValueByArticleIDAndTechnicalDataDescriptionID(int articleID, int technicaldatadescriptionID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				"SELECT * FROM TechnicalDataValues WHERE ArticleID=@ArticleID AND TechnicalDataDescriptionID=@TechnicalDataDescriptionID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", articleID),
				AppHost.Host.Current.DataQuerier.CreateParameter("@TechnicalDataDescriptionID", technicaldatadescriptionID))));
		}

		/// <summary>
		/// Gets a TechnicalDataValue by ArticleID and objectID of the technicalDataDescription.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <param name="objectID">The objectID of the TechnicalDataDescription.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue GetTechnicalDataValueByArticleIDAndObjectID(int articleID, string objectID)
		{
			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue>(AppHost.Host.Current.DataQuerier.ExecuteRow(
				@"SELECT * FROM TechnicalDataValues WHERE ArticleID=@ArticleID AND TechnicalDataDescriptionID = 
		                (
			                SELECT ID FROM TechnicalDataDescriptions
			                WHERE ObjectID=@ObjectID
		                )",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", articleID),
				AppHost.Host.Current.DataQuerier.CreateParameter("@ObjectID", objectID))));
		}

		/// <summary>
		/// Gets TechnicalDataValues by ArticleID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <returns>TechnicalDataValues as array, null if there are no TechnicalDataValues.</returns>
		public Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue[] GetTechnicalDataValuesByArticleID(int articleID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT TechnicalDataValues.*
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
		                TechnicalDataValues.ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", articleID));

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.TechnicalData.TechnicalDataValue>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("TechnicalDataValues")));
		}

		#endregion TechnicalDataValue

		#region VapAirCooledCondensersRefrigerant

		/// <summary>
		/// Gets the vapAirCooledCondensersRefrigerant by article and refrigerant ashrae code.
		/// </summary>
		/// <param name="productID">The article ID.</param>
		/// <param name="ashrae">The ashrae code of the refrigerant.</param>
		/// <returns>The matching VapAirCooledCondensersRefrigerant, null if this instance is not found.</returns>
		public Caldedex.Runtime.DataLayer.Vap.VapAirCooledCondensersRefrigerant GetVapAirCooledCondensersRefrigerantByArticleAndAshrae(int productID, string ashrae)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement =
				@"SELECT DISTINCT VapAirCooledCondensersRefrigerants.* FROM VapAirCooledCondensersRefrigerants,VapAirCooledCondensersArticles,VapRefrigerants
                    WHERE VapAirCooledCondensersRefrigerants.VapAirCooledCondenserID = VapAirCooledCondensersArticles.VapAirCooledCondenserID AND
                    VapAirCooledCondensersRefrigerants.VapRefrigerantID = VapRefrigerants.ID AND VapAirCooledCondensersArticles.ArticleID = @ArticleID AND VapRefrigerants.Ashrae = @Ashrae";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", productID),
				querier.CreateParameter("@Ashrae", ashrae));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Vap.VapAirCooledCondensersRefrigerant>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapAirCooledCondensersRefrigerants")));
		}

		#endregion VapAirCooledCondensersRefrigerant

		#region VapCapacityData

		/// <summary>
		/// Gets a VapCapacityData by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData GetVapCapacityDataByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapCapacityData WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// Gets all VapCapacityData.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData[] GetAllVapCapacityData()
		{
			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM VapCapacityData ORDER BY ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(), new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// Gets a VapCapacityData by ArticleID.
		/// </summary>
		/// <param name="articleId">The article ID.</param>
		/// <returns>VapCapacityDataS as array, null if there are no VapCapacityDataS.</returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData[] GetVapCapacityDataByArticleID(int articleId)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM VapCapacityData WHERE ArticleID=@ArticleID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", articleId));

			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// Gets a VapCapacityData by VapCapacityDataAxisGroup.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData[] GetVapCapacityDataByVapCapacityDataAxisGroup(VapCapacityDataAxisGroup group)
		{
			if (group == null)
			{
				return null;
			}

			return GetVapCapacityDataByVapCapacityDataAxisGroupID(group.ID);
		}

		/// <summary>
		/// Gets a VapCapacityData by VapCapacityDataAxisGroupID.
		/// </summary>
		/// <param name="groupID">The VapCapacityDataAxisGroup ID.</param>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData[] GetVapCapacityDataByVapCapacityDataAxisGroupID(int groupID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM VapCapacityData 
                    WHERE VapCapacityDataAxisGroupID=@VapCapacityDataAxisGroupID ORDER BY ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@VapCapacityDataAxisGroupID", groupID));

			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("VapCapacityData")));
		}

		/// <summary>
		/// Gets the vapCapacityData by article and refrigerant ashrae code.
		/// </summary>
		/// <param name="article">The article.</param>
		/// <param name="ashrae">The ashrae code of the refrigerant.</param>
		/// <returns>The matching VapCapacityData, null if this instance is not found.</returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData GetVapCapacityDataByArticleAndAshrae(Caldedex.Runtime.DataLayer.Article.Article article, string ashrae)
		{
			return GetVapCapacityDataByArticleAndAshrae(article.ID, ashrae);
		}
		/// <summary>
		/// Gets the vapCapacityData by article ID and refrigerant ashrae code.
		/// </summary>
		/// <param name="productID">The article ID.</param>
		/// <param name="ashrae">The ashrae code of the refrigerant.</param>
		/// <returns>The matching VapCapacityData, null if this instance is not found.</returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData GetVapCapacityDataByArticleAndAshrae(int productID, string ashrae)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT VapCapacityData.* FROM VapCapacityData,VapRefrigerants
                    WHERE VapCapacityData.VapRefrigerantID = VapRefrigerants.ID AND
                    ArticleID=@ArticleID AND
                    VapRefrigerants.Ashrae = @Ashrae";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", productID),
				querier.CreateParameter("@Ashrae", ashrae, NullBehaviour.AllowConvertToDbNull));

			return LoadObjectFromRow<Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapCapacityData", "VapRefrigerants")));
		}

		#endregion VapCapacityData

		#region VapCapacityDataAxisGroup

		/// <summary>
		/// Gets a VapCapacityDataAxisGroup by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapCapacityDataAxisGroup GetVapCapacityDataAxisGroupByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapCapacityDataAxisGroups WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Vap.VapCapacityDataAxisGroup>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapCapacityDataAxisGroups")));
		}

		/// <summary>
		/// Gets all VapCapacityDataAxisGroup.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapCapacityDataAxisGroup[] GetAllVapCapacityDataAxisGroups()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Vap.VapCapacityDataAxisGroup>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM VapCapacityDataAxisGroups ORDER BY Name",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(), new DataCacheInformation("VapCapacityDataAxisGroups")));
		}
		#endregion VapCapacityDataAxisGroup

		#region VapCapacityDataAxisPositionValue

		/// <summary>
		/// Gets a VapCapacityDataAxisPositionValue by AxisGroupAndPositions.
		/// </summary>
		/// <param name="VapCapacityDataAxisGroupID">The AxisGroupID.</param>
		/// <param name="t0AxisPosition">The t0AxisPosition.</param>
		/// <param name="tcAxisPosition">The tcAxisPosition.</param>
		/// <returns></returns>
		public double GetVapCapacityDataAxisPositionValueByAxisGroupAndPositions(int VapCapacityDataAxisGroupID, double t0AxisPosition, double tcAxisPosition)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT Value FROM VapCapacityDataAxisPositionValues 
				    WHERE VapCapacityDataAxisGroupID = @VapCapacityDataAxisGroupID AND
                    T0AxisPosition = @T0AxisPosition AND
                    TcAxisPosition = @TcAxisPosition";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@VapCapacityDataAxisGroupID", VapCapacityDataAxisGroupID),
				querier.CreateParameter("@T0AxisPosition", t0AxisPosition),
				querier.CreateParameter("@TcAxisPosition", tcAxisPosition));

			return ConvertHelper.ToDouble(querier.ExecuteValue(sqlStatement, parameters, new DataCacheInformation("VapCapacityDataAxisGroups")), double.MinValue);
		}

		#endregion VapCapacityDataAxisPositionValue

		#region VapCapacityDataRange

		/// <summary>
		/// Gets all VapCapacityDataRange.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapCapacityDataRange[] GetAllVapCapacityDataRanges()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Vap.VapCapacityDataRange>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM VapCapacityDataRanges ORDER BY ID",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(), new DataCacheInformation("VapCapacityDataRanges")));
		}

		/// <summary>
		/// Gets a Range by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapCapacityDataRange GetVapCapacityDataRangeByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapCapacityDataRanges WHERE ID = @ID ORDER BY ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Vap.VapCapacityDataRange>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapCapacityDataRanges")));
		}

		/// <summary>
		/// Gets a Range by ArticleID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <returns>Ranges as array, null if there are no Ranges.</returns>
		public Caldedex.Runtime.DataLayer.Vap.VapCapacityDataRange[] GetVapCapacityDataRangesByArticleID(int articleID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM VapCapacityDataRanges WHERE ArticleID=@ArticleID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", articleID));

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Vap.VapCapacityDataRange>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("VapCapacityDataRanges")));
		}

		#endregion VapCapacityDataRange

		#region VapFootnotes

		/// <summary>
		/// Gets a VapFootnotes by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapFootnotes GetFootnotesByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM FootnoteTextBlocks WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Vap.VapFootnotes>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("FootnoteTextBlocks")));
		}

		/// <summary>
		/// Gets all VapFootnotes.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapFootnotes[] GetAllFootnotes()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Vap.VapFootnotes>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM FootnoteTextBlocks",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(), new DataCacheInformation("FootnoteTextBlocks")));
		}

		#endregion VapFootnotes

		#region VapMotor

		/// <summary>
		/// Gets all VapMotor.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapMotor[] GetAllVapMotors()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Vap.VapMotor>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM VapMotors ORDER BY Name", new DataCacheInformation("VapMotors")));
		}

		/// <summary>
		/// Gets a VapMotor by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapMotor GetVapMotorByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapMotors WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Vap.VapMotor>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapMotors")));
		}

		/// <summary>
		/// Gets VapMotors by ArticleID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <returns>VapMotors as array, null if there are no VapMotors.</returns>
		public Caldedex.Runtime.DataLayer.Vap.VapMotor[] GetVapMotorsByArticleID(int articleID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM VapMotors,VapMotorsArticles 
                    WHERE VapMotors.ID = VapMotorsArticles.VapMotorID AND 
                    VapMotorsArticles.ArticleID=@ArticleID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", articleID));

			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Vap.VapMotor>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("VapMotors","VapMotorsArticles")));
		}

		/// <summary>
		/// Gets all distinct VapMotorVoltages.
		/// </summary>
		/// <returns>A list of distinct VapMotor voltages.</returns>
		public string[] GetDistinctVapMotorVoltages()
		{
			return LoadSimpleArrayFromTable<string>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT DISTINCT(Voltage) FROM VapMotors ORDER BY Voltage", new DataCacheInformation("VapMotors")));
		}

		#endregion VapMotor

		#region VapMotorsArticle

		/// <summary>
		/// Gets the VapMotorsArticle by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Vap.VapMotorsArticle GetVapMotorsArticleByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapMotorsArticles WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Vap.VapMotorsArticle>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapMotorsArticles")));
		}

		#endregion VapMotorsArticle

		#region VapRefrigerant


		/// <summary>
		/// Gets all.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant[] GetAllVapRefrigerants()
		{
			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant>(AppHost.Host.Current.DataQuerier.ExecuteTable(
                "SELECT * FROM VapRefrigerants ORDER BY Ashrae, Name01, Name02, Name03, Name04 ",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(), new DataCacheInformation("VapRefrigerants")));
		}

		/// <summary>
		/// Gets a VapRefrigerant by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant GetVapRefrigerantByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapRefrigerants WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapRefrigerants")));
		}

		/// <summary>
		/// Gets a VapRefrigerant by Ashrae.
		/// </summary>
		/// <param name="ashrae">The ashrae code.</param>
		/// <returns></returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant GetVapRefrigerantByAshrae(string ashrae)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM VapRefrigerants WHERE Ashrae=@Ashrae";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@Ashrae", ashrae));

			return LoadObjectFromRow<Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("VapRefrigerants")));
		}

		/// <summary>
		/// Gets all distinct VapRefrigerant collection by articleID.
		/// </summary>
		/// <param name="articleID">The article ID.</param>
		/// <returns>A list of VapRefrigerant or null if there are none.</returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant[] GetDistinctVapRefrigerantsByArticleID(int articleID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM VapRefrigerants 
                    WHERE ID IN (SELECT DISTINCT VapRefrigerantID FROM VapCapacityData WHERE ArticleID = @ArticleID)";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ArticleID", articleID));

			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("VapRefrigerants")));
		}

		/// <summary>
		/// Gets all distinct VapRefrigerant collection by productGroupID.
		/// </summary>
		/// <param name="productGroupID">The productGroup ID.</param>
		/// <returns>A list of VapRefrigerant or null if there are none.</returns>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant[] GetDistinctVapRefrigerantsByProductGroupID(int productGroupID)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = @"SELECT * FROM VapRefrigerants 
                    WHERE ID IN (SELECT DISTINCT VapRefrigerantID FROM VapCapacityData WHERE ArticleID IN (SELECT DISTINCT ID FROM Articles WHERE ProductGroupID = @ProductGroupID))";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ProductGroupID", productGroupID));

			return LoadArrayFromTable<Caldedex.Vap.Runtime.DataLayer.Vap.VapRefrigerant>(querier.ExecuteTable(sqlStatement, parameters, new DataCacheInformation("VapRefrigerants")));
		}
		#endregion

		#region LegendText

		/// <summary>
		/// Gets a LegendText by ID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.LegendText GetLegendTextByID(int id)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM LegendText WHERE ID=@ID";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@ID", id));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.LegendText>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("LegendText")));
		}

		/// <summary>
		/// Gets a LegendText by Shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.LegendText GetLegendTextByShortcut(string shortcut)
		{
			IAdoNetQuerier querier = AppHost.Host.Current.DataQuerier;

			string sqlStatement = "SELECT * FROM LegendText WHERE Shortcut=@Shortcut";

			IAdoNetParameterCollection parameters = AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				querier.CreateParameter("@Shortcut", shortcut));

			return LoadObjectFromRow<Caldedex.Runtime.DataLayer.Misc.LegendText>(querier.ExecuteRow(sqlStatement, parameters, new DataCacheInformation("LegendText")));
		}

		/// <summary>
		/// Gets all LegendTexts.
		/// </summary>
		/// <returns></returns>
		public Caldedex.Runtime.DataLayer.Misc.LegendText[] GetAllLegendTexts()
		{
			return LoadArrayFromTable<Caldedex.Runtime.DataLayer.Misc.LegendText>(AppHost.Host.Current.DataQuerier.ExecuteTable(
				"SELECT * FROM LegendText ORDER BY OrderPosition",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(), new DataCacheInformation("LegendText")));
		}

		#endregion

		#region enums

		/// <summary>
		/// Visibility type for Internet, VAP and Catalogue.
		/// </summary>
		public enum VisibleType
		{
			/// <summary>
			/// All types.
			/// </summary>
			All,

			/// <summary>
			/// Type Internet.
			/// </summary>
			Internet,

			/// <summary>
			/// Type VAP.
			/// </summary>
			Vap,

			/// <summary>
			/// Type Catalogue.
			/// </summary>
			Print
		}

		#endregion
	}
}
