/*
 * Code-behind for a compiled XAML view that builds its markup, then clears its padding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges.Leaderboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaderboardEntryView : ContentView
    {
        public LeaderboardEntryView()
        {
            InitializeComponent();

            // Set after InitializeComponent, so it overrides any padding the XAML assigns.
            Padding = 0;
        }
    }
}
