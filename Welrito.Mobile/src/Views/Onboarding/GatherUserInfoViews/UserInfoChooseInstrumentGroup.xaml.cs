/*
 * Code-behind for an onboarding carousel page that adds no logic of its own beyond loading its
 * compiled XAML, relying on its header-image base class.
 */
using Prism.Navigation;
using Welrito.Mobile.Effects;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.ViewModels.Onboarding;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoChooseInstrumentGroup : GatherUserInfoCarousleBaseWithHeaderImage
    {
        public UserInfoChooseInstrumentGroup()
        {
            // Builds the elements declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
