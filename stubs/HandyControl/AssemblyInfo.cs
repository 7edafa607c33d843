// Replacement for the HandyControl control library: maps its XAML namespace to HandyControl.Controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]
