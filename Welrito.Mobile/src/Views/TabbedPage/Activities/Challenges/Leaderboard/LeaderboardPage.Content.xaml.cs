/*
 * Builds the leaderboard page's view tree in code, with bindings that resolve by property name
 * against the page's inherited binding context. A pull-to-refresh area holds a three-column podium
 * above the bound user list, and a separate view bound to the current user sits below it. Each
 * podium place is built from one property path, so its visibility, tap command parameter and
 * displayed fields all follow the same user.
 */
using Welrito.Mobile.Model.User;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges.Leaderboard;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges.Leaderboard
{
    public partial class LeaderboardPage : PrismPageWithNavigationHeaderBase
    {
        private View CreateLeaderboardContent()
        {
            var leaderboardList = new CollectionView();
            leaderboardList.SetBinding(ItemsView.ItemsSourceProperty, nameof(LeaderboardPageViewModel.LeaderboardUsers));

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.CommandProperty, nameof(LeaderboardPageViewModel.RefreshCommand));
            // Two-way, so a pull gesture can report refreshing to the view model and the view
            // model can clear it to stop the spinner.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(LeaderboardPageViewModel.IsRefreshing), BindingMode.TwoWay);

            var podium = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition(), new ColumnDefinition() }
            };
            // Silver goes in the left column, gold in the centre and bronze on the right, all in
            // row 0.
            podium.Children.Add(CreatePodiumPlace(nameof(LeaderboardPageViewModel.SilverUser)), 0, 0);
            podium.Children.Add(CreatePodiumPlace(nameof(LeaderboardPageViewModel.GoldUser)), 1, 0);
            podium.Children.Add(CreatePodiumPlace(nameof(LeaderboardPageViewModel.BronzeUser)), 2, 0);

            var currentUserView = new ContentView();
            currentUserView.SetBinding(BindableObject.BindingContextProperty, nameof(LeaderboardPageViewModel.CurrentUser));

            // Only the podium and list are inside the refresh area; the current-user view below
            // stays outside it.
            refreshView.Content = new StackLayout { Children = { podium, leaderboardList } };

            return new StackLayout { Children = { refreshView, currentUserView } };
        }

        private View CreatePodiumPlace(string userPath)
        {
            var place = new StackLayout();

            // When the bound user is null, the whole place is hidden.
            var hideWithoutUser = new DataTrigger(typeof(StackLayout)) { Binding = new Binding(userPath), Value = null };
            hideWithoutUser.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            place.Triggers.Add(hideWithoutUser);

            var openProfile = new TapGestureRecognizer();
            // The parameter binds to the same path, so tapping passes the displayed user object to
            // the command.
            openProfile.SetBinding(TapGestureRecognizer.CommandParameterProperty, userPath);
            openProfile.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LeaderboardPageViewModel.OpenProfilePageCommand));
            place.GestureRecognizers.Add(openProfile);

            var avatar = new Image { Aspect = Aspect.AspectFill };
            avatar.SetBinding(Image.SourceProperty, $"{userPath}.{nameof(UserModel.ImagePath)}");

            var username = new Label { HorizontalTextAlignment = TextAlignment.Center };
            username.SetBinding(Label.TextProperty, $"{userPath}.{nameof(UserModel.Username)}");

            var score = new Label { HorizontalTextAlignment = TextAlignment.Center };
            // Bindings resolve by name at runtime, so the bound user object must expose this
            // property.
            score.SetBinding(Label.TextProperty, $"{userPath}.{nameof(RankedUserModel.HighestOverallScore)}");

            place.Children.Add(avatar);
            place.Children.Add(username);
            place.Children.Add(score);

            return place;
        }
    }
}
