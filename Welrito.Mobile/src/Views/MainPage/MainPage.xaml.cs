/*
 * Wraps the page's content in a lazy view built from an immediate header and the MainContent type,
 * then loads that content only when Prism calls Initialize with the navigation parameters.
 * Safe-area insets are forwarded to the same wrapper.
 */
using NLog;
using Prism.Navigation;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.MainPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : PrismPageBase, IInitialize
    {
        private readonly BaseLazyViewWithParentPage _lazyViewWithParentPage;

        public MainPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            // MainContent is given only as a type argument, so no instance of it is created here.
            _lazyViewWithParentPage = new LazyViewWithParentPage<MainContent>(new MainPageHeader());
            Content = _lazyViewWithParentPage;
        }


        public async void Initialize(INavigationParameters parameters)
        {
            await _lazyViewWithParentPage.LoadViewAsync(this, parameters);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            _lazyViewWithParentPage.OnSafeAreaInsetsSet(safeAreaInsets);
        }
    }
}
