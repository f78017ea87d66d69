/*
 * Shows the challenges view as a standalone page with a header and back control. The view is
 * wrapped in a lazily loaded container that becomes the page content. Initialize loads it with the
 * navigation parameters and then marks its view model as not being inside a tab page. Safe-area
 * insets are passed on to the container.
 */
using NLog;
using Prism.Navigation;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengesPage : PrismPageBase, IInitialize
    {
        private readonly BaseLazyViewWithParentPage _lazyViewWithParentPage;
        public ChallengesPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            _lazyViewWithParentPage = new LazyViewWithParentPage<Challenges>(new DefaultHeaderWithDefaultBackControl());

            Content = _lazyViewWithParentPage;
        }

        public async void Initialize(INavigationParameters parameters)
        {
            await _lazyViewWithParentPage.LoadViewAsync(this, parameters);

            // The binding context is read only after the load is awaited. If it is not a
            // ChallengesViewModel, the flag is left unchanged.
            if(_lazyViewWithParentPage.Content.BindingContext is ChallengesViewModel viewModel)
            {
                viewModel.IsChildOfTabPage = false; 
            }
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            _lazyViewWithParentPage.OnSafeAreaInsetsSet(safeAreaInsets);
        }
    }
}
