/*
 * Tests the desktop host that the shared "Host" fixture started, working on its Settings. The
 * settings go through PersistanceHelper into the fixture's temp XML file, so a second host made
 * here reads what the first one stored. Changed settings are written back in finally blocks,
 * because the other tests of the collection share the same host. The update tests drive
 * CheckForUpdatesIsDue through the check mode, the interval and the time of the last check, and
 * drive IsNewerVersionAvailable through a version file.
 */
using System;
using System.IO;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Xunit;
using DesktopHost = Caldedex.Vap.Runtime.Windows.AppHost.Host;

namespace Caldedex.Tests
{
    /// <summary>
    /// The desktop host as the program's start makes it: user settings and the update check.
    /// </summary>
    [Collection("Host")]
    public class HostTests
    {
        private readonly HostFixture _fixture;

        public HostTests(HostFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void Initialize_GivesDesktopHostWithCatalogueAndTexts()
        {
            // Initialize leaves a host whose version is Stationary and whose ResMan resolves a
            // known text key.
            Assert.Equal(AppVersion.Stationary, Host.Current.Settings.Version);
            Assert.False(string.IsNullOrEmpty(Host.Current.ResMan["Vap.General.Compressor"]));
        }

        [Fact]
        public void UserSettings_PersistToNewHost()
        {
            var settings = _fixture.Host.Settings;
            try
            {
                settings.UserTemperatureUnit = "Fahrenheit";
                settings.UserStartDefault = AppVersion.Mobile;

                // A separate host instance sees the values only if the setters above stored them
                // in the settings file.
                var next = new DesktopHost();
                next.InitializeInstance();
                Assert.Equal("Fahrenheit", next.Settings.UserTemperatureUnit);
                Assert.Equal(AppVersion.Mobile, next.Settings.UserStartDefault);
            }
            finally
            {
                // Restores the shared settings even when an assertion fails.
                settings.UserTemperatureUnit = settings.DefaultTemperatureUnit;
                settings.UserStartDefault = null;
            }
        }

        [Fact]
        public void CheckForUpdatesIsDue_FollowsModeIntervalAndLastCheck()
        {
            var settings = _fixture.Host.Settings;

            settings.UserCheckForUpdate = "OnStart";
            settings.UserLastCheckForUpdate = DateTime.Now.AddDays(-1);
            // In OnStart mode a check one day old is due, while one made just now is not.
            Assert.True(DesktopHost.CheckForUpdatesIsDue);
            settings.UserLastCheckForUpdate = DateTime.Now;
            Assert.False(DesktopHost.CheckForUpdatesIsDue);

            settings.UserCheckForUpdate = "Interval";
            settings.UserCheckForUpdateInterval = 10;
            // With a 10-day interval, 5 days since the last check is not due and 11 days is.
            settings.UserLastCheckForUpdate = DateTime.Now.AddDays(-5);
            Assert.False(DesktopHost.CheckForUpdatesIsDue);
            settings.UserLastCheckForUpdate = DateTime.Now.AddDays(-11);
            Assert.True(DesktopHost.CheckForUpdatesIsDue);
        }

        [Fact]
        public void UpdateCheck_FindsNewerButNotEqualVersion()
        {
            var host = (DesktopHost)_fixture.Host;
            // Without ApplicationVersionFull the current version counts as 0.0.
            var current = new Version(host.Settings.ApplicationVersionFull ?? "0.0");
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, current.ToString());
                // MinValue makes the later check of the stored time show that the call did store
                // it.
                host.Settings.UserLastCheckForUpdate = DateTime.MinValue;
                // The file holds exactly the current version, which does not count as newer,
                // though latest still returns it.
                Assert.False(host.IsNewerVersionAvailable(file, out string latest));
                Assert.Equal(current.ToString(), latest);
                // The check is remembered (stored to the second).
                Assert.InRange(DateTime.Now - host.Settings.UserLastCheckForUpdate, TimeSpan.Zero, TimeSpan.FromMinutes(1));

                // Raising Major by one gives a strictly newer version, e.g. 2.3 becomes 3.0.
                File.WriteAllText(file, new Version(current.Major + 1, 0).ToString());
                Assert.True(host.IsNewerVersionAvailable(file, out latest));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
