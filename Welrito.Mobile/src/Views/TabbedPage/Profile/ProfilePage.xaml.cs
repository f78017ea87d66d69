using NLog;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    /// <summary>
    /// A user's profile opened from a leaderboard, the friends list or the search: the Profile
    /// view, bound to the page's ProfilePageViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : PrismPageBase
    {
        public ProfilePage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            // The goal bars draw with Skia, which the page has to know about (as the tabs' lazy
            // view does for the profile tab).
            foreach (var skiaComponent in ProfileView.SkiaComponents)
            {
                RegisterSkiaComponent(skiaComponent);
            }
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            ProfileView.OnSafeAreaInsetsSet(safeAreaInsets);
        }
    }
}
