/*
 * Compiled-XAML page that builds its layout on construction and pads a wrapper element by the
 * safe-area insets it is given.
 */
using Welrito.Mobile.ViewModels.Onboarding;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreRegistrationPage : Welrito.Mobile.Views.Base.PrismPageBase
    {
        public PreRegistrationPage()
        {
            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Replaces the wrapper's whole padding, so any padding set on it in XAML is
            // overwritten.
            SafeAreaWrapper.Padding = safeAreaInsets;
        }
    }
}
