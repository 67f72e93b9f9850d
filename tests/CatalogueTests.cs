/*
 * Checks catalogue lookups through the fixture's DboManager. Lookups for absent IDs return null,
 * and capacity data is chosen by article and refrigerant. A category's article count must agree
 * with a direct SQL count. Storing a footnote back must leave its Type column unchanged. Two tests
 * compare DboManager results with raw queries run through the same host's DataQuerier.
 */
using System;
using System.Linq;
using Caldedex.Vap.Runtime.DAL.Managers;
using Xunit;

namespace Caldedex.Tests
{
    /// <summary>
    /// The queries the jobs rest on, through DboManager on the shipped catalogue.
    /// </summary>
    [Collection("Host")]
    public class CatalogueTests
    {
        private readonly HostFixture _fixture;

        public CatalogueTests(HostFixture fixture)
        {
            _fixture = fixture;
        }

        private DboManager Dbo => _fixture.Host.DboManager;

        [Fact]
        public void NotFound_GivesNull()
        {
            Assert.Null(Dbo.GetProductGroupByObjectID("PG-NONE"));
            Assert.Null(Dbo.GetArticlesByProductGroupID(-1));
            Assert.Null(Dbo.GetArticleByID(999));
        }

        [Fact]
        public void CapacityData_ByArticleAndRefrigerant()
        {
            var article = Dbo.GetArticleByID(1);
            var refrigerants = Dbo.GetDistinctVapRefrigerantsByArticleID(article.ID).Select(r => r.Ashrae).ToArray();

            Assert.Contains("R134a", refrigerants);
            // A refrigerant must not be listed twice: the length equals the distinct count only
            // when all names differ.
            Assert.Equal(refrigerants.Length, refrigerants.Distinct().Count());
            Assert.Equal(article.ID, Dbo.GetVapCapacityDataByArticleAndAshrae(article, "R134a").ArticleID);
            // An ASHRAE name with no capacity data for the article gives null.
            Assert.Null(Dbo.GetVapCapacityDataByArticleAndAshrae(article, "R999"));
        }

        [Fact]
        public void ArticleCategory_CountsTheArticlesOfIt()
        {
            int count = Convert.ToInt32(_fixture.Host.DataQuerier.ExecuteValue("SELECT COUNT(*) FROM Articles WHERE ArticleCategoryID = 1"));

            // Without this check, a category with no articles would make both counts zero and the
            // test would pass anyway.
            Assert.True(count > 0);
            Assert.Equal(count, Dbo.GetArticleCategoryByID(1).AssociatedArticlesCount);
        }

        /// <summary>
        /// A footnote stored back keeps the type it was read with.
        /// </summary>
        [Fact]
        public void Footnote_StoredBack_KeepsItsType()
        {
            // The column is read raw before the store, so the comparison sees the stored value
            // rather than the object's property.
            object type = _fixture.Host.DataQuerier.ExecuteValue("SELECT Type FROM FootnoteTextBlocks WHERE ID = 1");

            // The footnote is written back exactly as loaded, so any change in the Type column
            // comes from the read and store round trip.
            Dbo.GetFootnotesByID(1).Store();

            Assert.Equal(type, _fixture.Host.DataQuerier.ExecuteValue("SELECT Type FROM FootnoteTextBlocks WHERE ID = 1"));
        }
    }
}
