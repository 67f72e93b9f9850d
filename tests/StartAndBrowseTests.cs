/*
 * Checks the host settings, menu structure, texts and unit conversion that the start, edition
 * choice, catalogue browsing, settings and about screens rest on. Every test reads the one host of
 * the Host collection fixture through Settings. The tests that change the edition, user language
 * or units restore them in a finally block, so later tests in the collection start from the
 * Stationary edition, the earlier language and the default units. The expected ids, titles and
 * texts come from the host's menu and resource data.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Xunit;

namespace Caldedex.Tests
{
    /// <summary>
    /// What the start, the edition choice, the catalogue browsing, the settings and the about texts
    /// of the program rest on: the host's settings, menu structure and texts, as the screens use them.
    /// </summary>
    [Collection("Host")]
    public class StartAndBrowseTests
    {
        private readonly HostFixture _fixture;

        public StartAndBrowseTests(HostFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Read through the fixture's host on each access, so a test always sees the settings
        /// object as it currently is.
        /// </summary>
        private HostSettings Settings => _fixture.Host.Settings;

        [Fact]
        public void Edition_SetsTitleRefrigerantsAndMenu()
        {
            try
            {
                // As App.showMainForm does before the main form is built.
                Settings.InitializeVersion(AppVersion.Mobile);
                Assert.True(Settings.IsMobileVersion);
                Assert.Equal("VAP for Mobile Applications", Settings.ApplicationTitle);
                // The Mobile edition's menu has a single root, M_MOBILE.
                Assert.Equal(new[] { "M_MOBILE" }, Settings.Menu.RootMenuStructureItems.Select(i => i.ObjectId));
                var refrigerants = Settings.Menu.GetVapRefrigerantsByObjectIdDeep("M_MOBILE").Select(r => r.Ashrae).ToArray();
                Assert.NotEmpty(refrigerants);
                // Each refrigerant found anywhere under the mobile menu must also be in
                // VisibleRefrigerants.
                Assert.All(refrigerants, a => Assert.Contains(a, Settings.VisibleRefrigerants));

                // No edition keeps the current one.
                Settings.InitializeVersion(null);
                Assert.True(Settings.IsMobileVersion);

                Settings.InitializeVersion(AppVersion.Stationary);
                Assert.Equal("VAP for Stationary Applications", Settings.ApplicationTitle);
                // Stationary leaves VisibleRefrigerants null, unlike Mobile's list, while its menu
                // still lists refrigerants such as R404A.
                Assert.Null(Settings.VisibleRefrigerants);
                Assert.Contains("R404A", Settings.Menu.GetVapRefrigerantsByObjectIdDeep("M_SEMIHERMETIC").Select(r => r.Ashrae));
            }
            finally
            {
                // Resetting here keeps a failed assertion from leaving Mobile active for the other
                // tests sharing the host.
                Settings.InitializeVersion(AppVersion.Stationary);
            }
        }

        [Fact]
        public void Edition_Unknown_IsRefused()
        {
            try
            {
                // Throws requires exactly ArgumentException, and its message must name the
                // rejected value.
                var x = Assert.Throws<ArgumentException>(() => Settings.InitializeVersion("railway"));
                Assert.Contains("railway", x.Message);
            }
            finally
            {
                Settings.InitializeVersion(AppVersion.Stationary);
            }
        }

        [Fact]
        public void Menu_SeriesProductGroupsSizesAndTrail()
        {
            var map = Settings.Menu;
            var series = map.GetMenuStructureItem("M_SEMIHERMETIC");
            var hg = series.ChildItems.Single(i => i.ObjectId == "M_HG");

            // Sequence equality checks order too, so the series' sub-items must come in this
            // order.
            Assert.Equal(new[] { "M_HG", "M_HA", "M_DHG" }, series.ChildItems.Select(i => i.ObjectId));
            Assert.Equal(new[] { "PG-HG" }, hg.ProductGroups.Select(g => g.ObjectID));
            // HG has a single group size holding the single size HG22.
            Assert.Equal(new[] { "HG22" }, hg.GroupSizes.Single().Sizes.Select(s => s.Size));
            // The size page lists the products of the size by stroke volume.
            Assert.Equal(new[] { "HG22/160-4", "HG22/190-4" }, hg.Products.Select(a => a.Description1));
            // Every product of the size must carry a predecessor type.
            Assert.All(hg.Products, a => Assert.NotNull(a.PredecessorType));
            // The bread crumbs walk up the parents.
            Assert.Equal("M_SEMIHERMETIC", hg.ParentItem.ObjectId);
            // The top-level series has no parent, which ends the walk up.
            Assert.False(series.HasParentItem);
        }

        [Fact]
        public void Menu_ObjectIdsAndSizesAreElementNames()
        {
            // The left menu uses them as names of its entries, which take identifiers only.
            var name = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");
            foreach (var version in new[] { AppVersion.Stationary, AppVersion.Mobile })
            {
                // A separate map is built per edition, so both editions are checked without
                // switching the host's edition.
                var map = new Vap.Runtime.BLL.MenuStructure.StructureMap(_fixture.Host, version, "Production");
                // Each root item is checked together with all its descendants.
                foreach (var item in map.RootMenuStructureItems.SelectMany(i => new[] { i }.Concat(i.ChildItemsRecursive)))
                {
                    Assert.Matches(name, item.ObjectId);
                    Assert.All(item.Sizes, s => Assert.Matches(name, s.Size));
                }
            }
        }

        [Fact]
        public void QuickStart_GroupsWhoseSubItemsOpen()
        {
            var items = Settings.Menu.QuickStartMenuStructureItems;

            // The quick-start groups must come in this order.
            Assert.Equal(new[] { "M_SEMIHERMETIC", "M_OPEN", "M_CO2" }, items.Select(i => i.ObjectId));
            // The title is read in the host's current language, which is expected to be English
            // here.
            Assert.Equal("Semi-hermetic compressors", items[0].Title);
            // A group opens nothing itself; its sub-items open their series page.
            Assert.All(items, i => Assert.All(i.ChildItems, c => Assert.True(c.HasProductGroups && !c.HasChildItems)));
        }

        [Fact]
        public void Texts_ByKeyInTwoLanguagesWithFallback()
        {
            var language = Settings.UserLanguage;
            var resMan = _fixture.Host.ResMan;
            // Counts CultureChanged events across the language changes below.
            int changes = 0;
            EventHandler changed = (s, e) => changes++;
            Settings.CultureChanged += changed;
            try
            {
                Settings.UserLanguage = "de";
                Assert.Equal("Baureihe HG", resMan["Vap.Menu.Item.HG"]);
                Assert.Equal("Baureihe HG", Settings.Menu.GetMenuStructureItem("M_HG").Title);
                Settings.UserLanguage = "en";
                Assert.Equal("HG series", resMan["Vap.Menu.Item.HG"]);
                // No French text: the neutral one; an unknown language: the default language's.
                Settings.UserLanguage = "fr";
                Assert.Equal("HG series", resMan["Vap.Menu.Item.HG"]);
                Settings.UserLanguage = "xx";
                Assert.Equal("HG series", resMan["Vap.Menu.Item.HG"]);
                // Four assignments (de, en, fr, xx) give four events, so the unknown language and
                // the fallback cases raise the event as well.
                Assert.Equal(4, changes);

                // The indexer returns a text containing "was not found" for a missing key instead
                // of throwing. GetString with false returns null, and HasString answers false.
                Assert.Contains("was not found", resMan["Vap.Missing"]);
                Assert.Null(resMan.GetString("Vap.Missing", false));
                Assert.False(resMan.HasString("Vap.Missing"));
            }
            finally
            {
                // Unsubscribing keeps the counter from reacting to later tests, and the user
                // language goes back to its earlier value.
                Settings.CultureChanged -= changed;
                Settings.UserLanguage = language;
            }
        }

        /// <summary>
        /// The series page opened after a language change (from the left menu, filled again from
        /// the host's menu) shows the product group's texts in the new language.
        /// </summary>
        [Fact]
        public void Language_ReachesTheSeriesPageOpenedAfterIt()
        {
            var language = Settings.UserLanguage;
            // The group is looked up again on each call, so each check sees the menu as it stands
            // after the language change.
            Func<Vap.Runtime.DAL.Objects.ProductGroup.ProductGroup> group = () =>
                Settings.Menu.RootMenuStructureItems.SelectMany(i => i.ChildItemsRecursive).Single(i => i.ObjectId == "M_HG").GroupSizes.Single().Group;
            try
            {
                Settings.UserLanguage = "en";
                Assert.Equal("HG series", group().DisplayName);
                Settings.UserLanguage = "de";
                Assert.Equal("Baureihe HG", group().DisplayName);
                Assert.Equal("Fördervolumen (m³/h)", group().ColumnCaption);
                // The short description is read in Settings.DefaultLanguage rather than the user
                // language, and the test expects the German text there.
                Assert.Equal("Halbhermetische Verdichter für Normalkühlung.", group().DescriptionShortMl.GetString(Settings.DefaultLanguage));
            }
            finally
            {
                Settings.UserLanguage = language;
            }
        }

        [Fact]
        public void UnitChoice_ChangesDisplayedValue()
        {
            try
            {
                // Units are stored as the names of Unit members.
                Settings.UserTemperatureUnit = Unit.Fahrenheit.ToString();
                Settings.UserRefrigerantCapacityUnit = Unit.BTUh.ToString();
                // 20 °C is shown as 20 × 9/5 + 32 = 68 °F. A temperature difference of 5 K is only
                // scaled, 5 × 9/5 = 9, without the +32 offset.
                Assert.Equal(68, UnitConverter.ConvertForDisplay(UnitType.Temperature, 20), 6);
                Assert.Equal(9, UnitConverter.ConvertForDisplay(UnitType.TemperatureOffset, 5), 6);
                // The reverse conversion brings 68 °F back to 20, within 6 decimal places.
                Assert.Equal(20, UnitConverter.ConvertForCalculation(UnitType.Temperature, 68), 6);
                // A capacity of 10 is shown as 34130 BTU/h, a factor of 3413 per unit.
                Assert.Equal(34130, UnitConverter.ConvertForDisplay(UnitType.RefrigerantCapacity, 10), 6);
                Assert.Equal("N0", UnitHelper.GetNumberFormat(UnitType.RefrigerantCapacity, Settings));

                // The settings panel stores an empty unit when none is ticked: the default applies.
                Settings.UserTemperatureUnit = string.Empty;
                // An empty stored unit falls back to Celsius, so 20 is shown unchanged.
                Assert.Equal(Unit.Celsius, UnitHelper.GetUnitByUnitType(UnitType.Temperature));
                Assert.Equal(20, UnitConverter.ConvertForDisplay(UnitType.Temperature, 20), 6);
            }
            finally
            {
                // Units go back to their defaults, not to the values they had before the test.
                Settings.UserTemperatureUnit = Settings.DefaultTemperatureUnit;
                Settings.UserRefrigerantCapacityUnit = Settings.DefaultRefrigerantCapacityUnit;
            }
        }

        [Fact]
        public void AboutNoteAndNewsTexts_PerEdition()
        {
            var resMan = _fixture.Host.ResMan;
            try
            {
                foreach (var version in new[] { AppVersion.Stationary, AppVersion.Mobile })
                {
                    // Each edition must have its news text under a key built from
                    // Settings.Version.
                    Settings.InitializeVersion(version);
                    // The news form's key.
                    Assert.True(resMan.HasString(string.Format("Vap.News.Windows.{0}", Settings.Version)));
                }
                // The note and about texts are checked once, with the Mobile edition still active
                // after the loop.
                Assert.True(resMan.HasString("Vap.Note.Text"));
                Assert.True(resMan.HasString("Vap.About.HeaderText"));
            }
            finally
            {
                Settings.InitializeVersion(AppVersion.Stationary);
            }
        }
    }
}
