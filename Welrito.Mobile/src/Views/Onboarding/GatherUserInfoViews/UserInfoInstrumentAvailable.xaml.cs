/*
 * Derives from GatherUserInfoCarousleBaseWithHeaderImage and adds no behaviour of its own beyond
 * loading its XAML layout.
 */
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoInstrumentAvailable : GatherUserInfoCarousleBaseWithHeaderImage
    {
        public UserInfoInstrumentAvailable()
        {
            // Builds the controls declared in the paired compiled XAML, so named elements stay
            // null until this call runs.
            InitializeComponent();
        }
    }
}
