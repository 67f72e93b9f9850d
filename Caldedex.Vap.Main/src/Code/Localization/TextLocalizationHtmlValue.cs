using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Properties;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;

namespace Caldedex.Vap.Main.Code.Localization
{
    /// <summary>
    /// Html resources with MultiLanguage support
    /// </summary>
    public class TextLocalizationHtmlValue : TextLocalizationValueBase
    {
        private readonly string _key;


        /// <summary>
        /// Creates a new Html resource
        /// </summary>
        /// <param name="key">Html resource key</param>
        public TextLocalizationHtmlValue(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Gets the raw value as Html
        /// </summary>
        /// <value>The raw value as Html</value>
        public override string Value
        {
            get
            {
                // The text is looked up on every read, so it follows the current host's resource
                // manager and language. Only the key is stored here.
                return AppHost.Host.Current.ResMan.GetString(_key, false);
            }
        }

        /// <summary>
        /// Gets the value as plain text
        /// </summary>
        public override string ValuePlainText
        {
            get { return StringHelper.GetPlainText(Value); }
        }
    }
}
