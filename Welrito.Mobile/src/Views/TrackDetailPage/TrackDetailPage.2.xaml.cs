/*
 * Connects the track detail page's controls to view-model properties by path, so the binding
 * context drives the header commands, title, composer, high-score chart and leaderboard
 * visibility. A template selector picks how each leaderboard row is drawn: ranked users get one
 * template, and every other item gets a separator.
 */
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.HighScoreBarChart;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Model.Leaderboard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TrackDetailPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackDetailPage : PrismPageWithNavigationHeaderBase
    {
        public TrackDetailPage()
        {
            // This must run first because the named elements used below, such as OpenTrackButton
            // and HighScoreBarChart, are created by it.
            InitializeComponent();

            this.SetBinding(NavigationHeaderBackCommandProperty, "GoBackCommand");
            this.SetBinding(NavigationHeaderPopupMenuCommandProperty, "OpenPopupMenuCommand");
            
            // Dotted paths resolve against the binding context and follow EntryModel.
            this.SetBinding(TitleProperty, "EntryModel.Title");
            this.SetBinding(ComposerProperty, "EntryModel.Composer");
            this.SetBinding(NavigationHeaderPictureNavigationCommandProperty, "NavigateToMainPageCommand");
            
            // The button and the chart both bind to IsHighScoreAvailable, so they are shown or
            // hidden together.
            OpenTrackButton.SetBinding(IsVisibleProperty, "IsHighScoreAvailable");
            HighScoreBarChart.SetBinding(HighScoreBarChart.RelativeStar1PositionProperty, "HighScoreBarChartRelativeStar1Position");
            HighScoreBarChart.SetBinding(HighScoreBarChart.RelativeStar2PositionProperty, "HighScoreBarChartRelativeStar2Position");
            HighScoreBarChart.SetBinding(HighScoreBarChart.RelativeStar3PositionProperty, "HighScoreBarChartRelativeStar3Position");
            HighScoreBarChart.SetBinding(HighScoreBarChart.RelativeHighScoreFillProperty, "HighScoreBarChartRelativeHighScoreFill");
            HighScoreBarChart.SetBinding(HighScoreBarChart.HighScoreProperty, "EntryModel.Highscore");
            HighScoreBarChart.SetBinding(IsVisibleProperty, "IsHighScoreAvailable");
            
            // The list and both overlays share ShowGlobalLeaderboard, so the overlays are hidden
            // whenever the list is.
            LeaderboardCollectionView.SetBinding(IsVisibleProperty, "ShowGlobalLeaderboard");
            LeaderboardCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "LeaderboardUsers");
            
            LeftLeaderboardOverlay.SetBinding(IsVisibleProperty, "ShowGlobalLeaderboard");
            RightLeaderboardOverlay.SetBinding(IsVisibleProperty, "ShowGlobalLeaderboard");
            
            FindFriendsButton.SetBinding(CustomButton.CommandProperty, "NavigateToFriendsPageCommand");
        }
    }
    
    public class UserDataTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any item that is not a LeaderboardEntryForRankedUserModel, null included, gets a
            // SeparatorTemplate, and each call creates a new template instance.
            return item is LeaderboardEntryForRankedUserModel ? (DataTemplate) new RankedUserTemplate() : new SeparatorTemplate();
        }
    }
}
