// Stands in for Rg.Plugins.Popup's XAML namespace: xmlns="http://rotorgames.com" names the animations.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
