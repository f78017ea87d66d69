/*
 * Code-behind for the challenge history page. It loads its XAML, hands a class logger to its
 * navigation-header base page, and exposes its binding context typed as the history view model.
 */
using Prism.Navigation;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges.ChallengeHistory;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges.ChallengeHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeHistoryPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Null when the binding context is unset or of another type.
        /// </summary>
        public ChallengeHistoryPageViewModel TypedBindingContext => BindingContext as ChallengeHistoryPageViewModel;

        public ChallengeHistoryPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
        protected override void SafeDestroy()
        {
            base.SafeDestroy();
            // Runs after the base page's cleanup.
            ChallengesView.Destroy();
        }
    }
}
