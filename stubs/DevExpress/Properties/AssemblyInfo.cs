// Stand-in for the DevExpress WPF assembly attributes, written from the callers in this tree; not the vendor's code.
using System.Windows;
using System.Windows.Markup;

// The XAML of Caldedex.Vap.Main names the editors and the layout controls by these two schema URIs.
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]

// The SpinEdit template lives in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
