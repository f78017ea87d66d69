// Stands in for Prism.Forms' XAML namespace: xmlns="http://prismlibrary.com" names ViewModelLocator.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
