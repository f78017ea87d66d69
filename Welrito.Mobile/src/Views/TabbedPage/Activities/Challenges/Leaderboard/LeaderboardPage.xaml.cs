/*
 * Code-behind for the leaderboard page: builds the XAML-defined view, gives the base page a logger
 * for this class, and registers three leaderboard bar controls through the base page's
 * RegisterSkiaComponent.
 */
using NLog;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges.Leaderboard;
using Welrito.Mobile.Views.Base;


namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges.Leaderboard
{
    public partial class LeaderboardPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Null whenever the binding context is unset or of another type, because of the as cast.
        /// </summary>
        public LeaderboardPageViewModel TypedBindingContext => this.BindingContext as LeaderboardPageViewModel;

        public LeaderboardPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            // These bar fields are assigned by InitializeComponent, so registration must come
            // after it.
            RegisterSkiaComponent(LeaderboardBar1);
            RegisterSkiaComponent(LeaderboardBar2);
            RegisterSkiaComponent(LeaderboardBar3);
        }
    }
}
