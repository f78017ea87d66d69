/*
 * Code-behind for an onboarding page that derives from the header-image carousel base class; its
 * own code does nothing beyond loading the page's XAML markup.
 */
using Xamarin.Forms;

using Welrito.Mobile.Resources;
using Welrito.Mobile.Model;
using Welrito.Mobile.Views.Onboarding.GatherUserInfoViews;
using Welrito.Mobile.Model.Onboarding;
using System.Runtime.CompilerServices;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    public partial class UserInfoChooseInstrument : GatherUserInfoCarousleBaseWithHeaderImage
    {
        public UserInfoChooseInstrument()
        {
            // InitializeComponent is generated from the matching XAML file and builds the visual
            // tree, so any named elements are unset until it has run.
            InitializeComponent();
        }
    }
}
