/*
 * Builds the row template for the friends list, where each row is a FriendViewCell linked to the
 * element named BasePage and carries a tap recognizer that runs the view model's
 * OpenProfilePageCommand with that row's FriendModel.
 */
using Welrito.Mobile.Effects;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FriendsPage : PrismPageBase
    {
        public FriendsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each read of this property returns a new DataTemplate, whose factory builds one cell per
        /// realized row.
        /// </summary>
        public DataTemplate FriendsItemTemplate => new DataTemplate(() =>
        {
            var friendViewCell = new FriendViewCell();
            friendViewCell.SetBinding(FriendViewCell.BasePageProperty, new Binding(".", source: FindByName("BasePage")));

            var gestureRecognizer = new CustomGestureRecognizer();
            // The command is taken from the nearest ancestor whose BindingContext is a
            // FriendsPageViewModel; OneTime means later replacement of that command is not picked
            // up.
            gestureRecognizer.SetBinding(
                CustomGestureRecognizer.CommandProperty,
                new Binding(
                    "OpenProfilePageCommand",
                    BindingMode.OneTime,
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FriendsPageViewModel))));
            // Binds against the row's own BindingContext, so each tap passes that entry's
            // FriendModel.
            gestureRecognizer.SetBinding(
                CustomGestureRecognizer.CommandParameterProperty,
                new Binding(nameof(FriendsEntryViewModel.FriendModel)));

            friendViewCell.GestureRecognizers.Add(gestureRecognizer);
            return friendViewCell;
        });
    }
}
