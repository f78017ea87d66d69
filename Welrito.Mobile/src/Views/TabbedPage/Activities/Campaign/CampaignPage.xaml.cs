using Welrito.Mobile.Common;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.Campaign;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Campaign
{
    /// <summary>
    /// Xaml Page for <see cref="CampaignPageViewModel"/>
    /// Used for users to track their Progress, see their achievements
    /// </summary>
    
    public partial class CampaignPage : Base.PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Null when no CampaignPageViewModel is bound yet.
        /// </summary>
        public CampaignPageViewModel TypedBindingContext => BindingContext as CampaignPageViewModel;

        public CampaignPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the song collection's ChildAdded in XAML; only children implementing IHasSkia
        /// are registered, others are ignored.
        /// </summary>
        private void SkiaComponentAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is IHasSkia skiaComponent)
            {
                RegisterSkiaComponent(skiaComponent);
            }
        }
    }
}
