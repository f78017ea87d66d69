/*
 * Code-behind for a XAML view whose constructor only loads its markup via InitializeComponent.
 */
namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    public partial class UserInfoGoal : GatherUserInfoCarousleBaseWithHeaderImage
    {
        public UserInfoGoal()
        {
            InitializeComponent();
        }
    }
}
