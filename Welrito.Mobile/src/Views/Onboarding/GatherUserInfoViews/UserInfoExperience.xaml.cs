/*
 * Code-behind for an onboarding carousel page whose content comes entirely from its compiled XAML,
 * adding nothing beyond the base class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Model.Onboarding;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms.Xaml.Internals;
using Welrito.Mobile.Resources;
using System.ComponentModel.Design.Serialization;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoExperience : GatherUserInfoCarousleBaseWithHeaderImage
    {
        public UserInfoExperience ()
        {
			// Builds the controls declared in the XAML, which XamlCompilation precompiles.
			InitializeComponent ();
        }

	}
}
