/*
 * Code-behind for a build-compiled XAML page that adds no logic of its own beyond loading its
 * markup in the constructor.
 */
using DryIoc;
using Welrito.Mobile.Controls;
using Welrito.Mobile.Controls.Indicator;
using Welrito.Mobile.ViewModels.PWLess;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.PWLess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckYourEmailPage : PWLessPageBase
    {
        public CheckYourEmailPage()
        {
            // Builds the elements declared in the XAML; without this call the page has no content.
            InitializeComponent();
        }
    }
}
