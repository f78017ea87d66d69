using NLog;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    /// <summary>
    /// Finds users by part of their nickname (SearchUserPageViewModel); a tapped user opens their
    /// profile.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchUserPage : PrismPageWithNavigationHeaderBase
    {
        public SearchUserPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}
