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
            // IDs that are not in the catalogue give null, not an empty result or an exception.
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
            // Each refrigerant is listed once per article.
            Assert.Equal(refrigerants.Length, refrigerants.Distinct().Count());
            Assert.Equal(article.ID, Dbo.GetVapCapacityDataByArticleAndAshrae(article, "R134a").ArticleID);
            // An unknown refrigerant gives null capacity data.
            Assert.Null(Dbo.GetVapCapacityDataByArticleAndAshrae(article, "R999"));
        }
    }
}
