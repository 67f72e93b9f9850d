/*
 * A XAML markup extension that turns a resource key into displayed text. In design mode it returns
 * a fixed placeholder. Otherwise it binds to the Value property of a TextLocalizationValue, which
 * reads the key from the current host's ResMan on each read and passes it through GetPlainText.
 */
using System;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Caldedex.Vap.Main.Code.Base;

namespace Caldedex.Vap.Main.Code.Localization
{
    [MarkupExtensionReturnType(typeof(string))]
    public class TextLocalization : MarkupExtension
    {
        string _key;

        public TextLocalization(string key) 
        {
            _key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (ApplicationHelper.IsDesignMode)
                return "Localized value";

            // Returning a binding, rather than the looked-up string, defers the lookup to the
            // binding's read of Value.
            var binding = new System.Windows.Data.Binding("Value")
                              { 
                                  Source = new TextLocalizationValue(_key)
                              };

            return binding.ProvideValue(serviceProvider);
        }

        /// <summary>
        /// ConstructorArgument maps this property to the constructor's key parameter when the
        /// extension is written back out as XAML.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
    }

    public class TextLocalizationValue : TextLocalizationValueBase
    {
        private readonly string _key;

        public TextLocalizationValue(String key)
        {
            _key = key;
        }

        public override string Value
        {
            get { return Caldedex.Vap.Runtime.BLL.Helper.StringHelper.GetPlainText(AppHost.Host.Current.ResMan[_key]); }
        }

        public override string ValuePlainText
        {
            get { throw new NotImplementedException(); }
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
