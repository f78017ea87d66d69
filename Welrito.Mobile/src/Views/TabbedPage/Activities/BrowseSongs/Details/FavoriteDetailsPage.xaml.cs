/*
 * Code-behind for a page that hands its class logger to the base constructor, builds its XAML, and
 * resizes the empty-state container's negative margin whenever a screen size is reported.
 */
using Welrito.Mobile.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteDetailsPage
    {
        public FavoriteDetailsPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            base.OnScreenSizeAllocated(screenSize);

            // Horizontal margin is always -16; only non-large screens also get -24 top and bottom,
            // pulling the container outward vertically.
            EmptyContainer.Margin = screenSize == DeviceScreenSize.Large ? new Thickness(-16, 0) : new Thickness(-16, -24);
        }
    }
}
