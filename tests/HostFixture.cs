using System;
using System.IO;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Xunit;
using Zeta.EnterpriseLibrary.Windows;
using Zeta.EnterpriseLibrary.Windows.Persistance;

namespace Caldedex.Tests
{
    /// <summary>
    /// Starts the desktop host once, as the program does, on a freshly made catalogue and with the
    /// user settings in a file of the test run.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Catalogue.db"));
            SettingsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            PersistanceHelper.Storage = new WindowsUserSettingsStorage(SettingsFile);
            Vap.Runtime.Windows.AppHost.Host.Initialize();
        }

        public string SettingsFile { get; }

        public Host Host => Host.Current;
    }

    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
