using System.Linq;
using Caldedex.Vap.Runtime.BLL.Collections;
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
        public void ProductGroup_ArticlesAndSizes()
        {
            var group = Dbo.GetProductGroupByObjectID("PG-HG");

            Assert.Equal(new[] { "HG22/160-4", "HG22/190-4" }, Dbo.GetArticlesByProductGroupID(group.ID).Select(a => a.Description1).OrderBy(d => d));
            Assert.Contains("HG22", Dbo.GetArticleSizesByProductGroupID(group.ID).Select(s => s.Size));
            Assert.Null(Dbo.GetProductGroupByObjectID("PG-NONE"));
            Assert.Null(Dbo.GetArticlesByProductGroupID(-1));
        }

        [Fact]
        public void Article_ById()
        {
            var article = Dbo.GetArticleByID(1);

            Assert.Equal("VX-10221", article.PartNumber);
            Assert.Equal("PG-HG", article.ProductGroup.ObjectID);
            Assert.Null(Dbo.GetArticleByID(999));
        }

        [Fact]
        public void CapacityData_ByArticleAndRefrigerant()
        {
            var article = Dbo.GetArticleByID(1);
            var refrigerants = Dbo.GetDistinctVapRefrigerantsByArticleID(article.ID).Select(r => r.Ashrae).ToArray();

            Assert.Contains("R134a", refrigerants);
            Assert.Equal(refrigerants.Length, refrigerants.Distinct().Count());
            Assert.Equal(article.ID, Dbo.GetVapCapacityDataByArticleAndAshrae(article, "R134a").ArticleID);
            Assert.Null(Dbo.GetVapCapacityDataByArticleAndAshrae(article, "R999"));
        }

        [Fact]
        public void Motors_OfArticle()
        {
            Assert.NotEmpty(Dbo.GetVapMotorsByArticleID(1));
            Assert.NotNull(Dbo.GetArticleByID(1).DefaultVapMotor);
        }

        [Fact]
        public void TechnicalData_WithFootnotes()
        {
            var values = Dbo.GetTechnicalDataValuesByArticleID(1);

            Assert.NotEmpty(values);
            Assert.Contains(values, v => v.FootnoteID > 0 && Dbo.GetFootnoteTextBlockByID(v.FootnoteID) != null);
        }

        [Fact]
        public void StringResources_ByKeyAndLanguage()
        {
            var texts = _fixture.Host.ResMan.GetString("Vap.General.Compressor");

            Assert.Equal("Compressor", texts[LanguageTypeEnum.English]);
            Assert.Equal("Verdichter", texts[LanguageTypeEnum.German]);
        }

        [Fact]
        public void MenuStructure_FromStructureMap()
        {
            var map = _fixture.Host.Settings.Menu;

            Assert.NotEmpty(map.RootStructureItem.RootMenuStructureItems);
            Assert.NotEmpty(map.QuickStartMenuStructureItems);
            var objectId = map.GetObjectIdByProductGroupID(Dbo.GetProductGroupByObjectID("PG-HG").ID);
            Assert.Contains(map.GetArticlesByObjectId(objectId), a => a.Description1 == "HG22/160-4");
            Assert.Null(map.GetObjectIdByProductGroupID(-1));
        }
    }
}
