/*
 * Builds the leaderboard row template, where each row shows an entry view bound to its item and a
 * tap sends that item to the page's profile command.
 */
using Welrito.Mobile.Effects;
using Welrito.Mobile.Views.Base;

using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges.Leaderboard
{
    public partial class LeaderboardPage : PrismPageWithNavigationHeaderBase
    {
		private DataTemplate CreateLeaderboardEntryTemplate()
		{
            return new DataTemplate(() =>
            {
                var entryView = new LeaderboardEntryView();
                // "." binds to the row's item itself, not to a property of it.
                entryView.SetBinding(BindableObject.BindingContextProperty, ".");

                var gestureRecognizer = new CustomGestureRecognizer();
                gestureRecognizer.SetBinding(CustomGestureRecognizer.CommandParameterProperty, ".");
                gestureRecognizer.SetBinding(CustomGestureRecognizer.CommandProperty,
                    new Binding("TypedBindingContext.OpenProfilePageCommand", BindingMode.OneTime, source: this));
                entryView.GestureRecognizers.Add(gestureRecognizer);

                return new ViewCell { View = entryView };
            });
        }
	}
}
