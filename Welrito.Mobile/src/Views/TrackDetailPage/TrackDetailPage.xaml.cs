/*
 * Sets up a track detail page that, whenever the leaderboard list gets a new item source, finds
 * the current user's ranked entry and scrolls the list to centre it. The constructor loads the
 * XAML, registers three Skia controls with the base page and subscribes to the list's property
 * changes. The scroll happens only when the binding context is the track detail view model, its
 * leaderboard is non-empty and it contains the current user.
 */
using System.Linq;
using System.Threading.Tasks;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.HighScoreBarChart;
using Welrito.Mobile.Model.Leaderboard;
using Welrito.Mobile.ViewModels.TrackDetailPage;
using Welrito.Mobile.Views.Base;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TrackDetailPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackDetailPage : PrismPageWithNavigationHeaderBase
    {
        public TrackDetailPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            
            Build();
        }

        private void Build()
        {
            RegisterSkiaComponent(HighScoreBarChart);
            RegisterSkiaComponent(LeftLeaderboardOverlay);
            RegisterSkiaComponent(RightLeaderboardOverlay);
            LeaderboardCollectionView.PropertyChanged += LeaderboardCollectionViewOnPropertyChanged;
        }

        private async void LeaderboardCollectionViewOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes on the collection view are ignored.
            if (e.PropertyName != "ItemsSource")
                return;

            if (!(this.BindingContext is TrackDetailPageViewModel trackDetailPageViewModel))
                return;

            if (trackDetailPageViewModel.LeaderboardUsers == null || trackDetailPageViewModel.LeaderboardUsers.Count <= 0)
                return;

            // Only ranked-user entries have a RankedUserModel, so other entry types are filtered
            // out before the current user is searched for.
            var rankedUserModels = trackDetailPageViewModel.LeaderboardUsers
                .Where(entry => entry is LeaderboardEntryForRankedUserModel)
                .Cast<LeaderboardEntryForRankedUserModel>();
            var currentUser = rankedUserModels.FirstOrDefault(r => r.RankedUserModel.IsCurrentUser);
            
            if (currentUser == null)
                return;

            // Waits one second after the item source changes before scrolling. Because this is an
            // async void handler, nothing awaits the delay.
            await Task.Delay(1000);
            
            try
            {
                // Any exception thrown while scrolling is swallowed by the empty catch below.
                LeaderboardCollectionView.ScrollTo(currentUser, null, position: Xamarin.Forms.ScrollToPosition.Center);
            }
            catch
            {
                //Empty because no better way how to catch exceptions that should be ignored.
            }
        }
    }
}
