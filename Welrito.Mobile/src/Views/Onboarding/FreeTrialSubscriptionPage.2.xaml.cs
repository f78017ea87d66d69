/*
 * Code-behind for a XAML page that builds its layout from compiled markup when constructed.
 */
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Base;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FreeTrialSubscriptionPage : PrismPageBase
    {
        public FreeTrialSubscriptionPage()
        {
            // Creates the controls declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
