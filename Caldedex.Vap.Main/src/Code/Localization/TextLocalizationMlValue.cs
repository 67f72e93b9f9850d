/*
 * Wraps a multilingual string collection as one localization value: Value takes the entry for the
 * host's default language, substitutes an empty string when that entry is null, and trims
 * asterisks from both ends. ValuePlainText passes that trimmed text through the plain-text helper.
 */
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Runtime.BLL.Helper;

namespace Caldedex.Vap.Main.Code.Localization
{
    public class TextLocalizationMlValue : TextLocalizationValueBase
    {
        private readonly LanguageStringCollection _value;

        public TextLocalizationMlValue(LanguageStringCollection value)
        {
            _value = value;
        }

        public override string Value
        {
            get 
            {
                // Only leading and trailing asterisks are removed, so "**Pump*" becomes "Pump"
                // while "Pu*mp" stays unchanged.
                return (_value.GetString(AppHost.Host.Current.Settings.DefaultLanguage) ?? string.Empty).Trim(new char[] { '*' });
            }
        }

        public override string ValuePlainText 
        {
            get
            {
                return StringHelper.GetPlainText(Value);
            }
        }
    }
}
