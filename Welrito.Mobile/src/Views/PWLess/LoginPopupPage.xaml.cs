/*
 * Code-behind for a popup page that builds its compiled XAML layout and passes its base class a
 * logger.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.PWLess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPopupPage : PrismPopupPageBase
    {
        public LoginPopupPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            // Builds the XAML-defined controls; named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
