namespace Caldedex.Vap.Main.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        // Fields
        private static Settings defaultInstance = ((Settings)SettingsBase.Synchronized(new Settings()));

        // Properties
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting, DebuggerNonUserCode, SpecialSetting(SpecialSetting.ConnectionString), DefaultSettingValue("Data Source=|DataDirectory|\\data.sdf")]
        public string main
        {
            get
            {
                return (string)this["main"];
            }
        }
    }
}
