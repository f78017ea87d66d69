/*
 * Builds the item template for a friends list, creating a FriendViewCell each time the template is
 * inflated. Each cell gets its own name scope, is bound to this page's BasePage, and carries a
 * gesture recognizer whose command comes from the nearest FriendsPageViewModel.
 */
namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    using Welrito.Mobile.Effects;
    using Welrito.Mobile.ViewModels.TabbedPage.Profile;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class FriendsPage : Welrito.Mobile.Views.Base.PrismPageBase
    {
        private DataTemplate CreateFriendViewCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var friendViewCell = new FriendViewCell();
                // A fresh scope per cell lets every cell register the same name without clashing
                // with the others.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(friendViewCell, nameScope);
                nameScope.RegisterName("FriendViewCell2", friendViewCell);
                if (friendViewCell.StyleId == null)
                    friendViewCell.StyleId = "FriendViewCell2";

                friendViewCell.SetBinding(FriendViewCell.BasePageProperty, new Binding(".", source: BasePage));

                var gestureRecognizer = new CustomGestureRecognizer();
                // OneTime mode looks up the command once, by walking up to the ancestor view
                // model's binding context.
                gestureRecognizer.SetBinding(
                    CustomGestureRecognizer.CommandProperty,
                    new Binding(
                        "OpenProfilePageCommand",
                        BindingMode.OneTime,
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FriendsPageViewModel))));
                // The parameter resolves against the cell's own binding context, meaning the list
                // item.
                gestureRecognizer.SetBinding(CustomGestureRecognizer.CommandParameterProperty, new Binding("FriendModel"));
                friendViewCell.GestureRecognizers.Add(gestureRecognizer);

                return friendViewCell;
            });
        }
    }
}
