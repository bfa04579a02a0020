// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls), which no registry serves.
// Written from this project's callers only, not from the vendor's code.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
// Templates of the composed controls (auto-complete box, busy indicator) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
