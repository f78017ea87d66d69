/*
 * Header view whose layout is compiled from XAML at build time and built in the constructor.
 */
using Welrito.Mobile.ViewModels.MainPage;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageHeader
	{
		
        public MainPageHeader ()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent ();
        }
        
    }
}
