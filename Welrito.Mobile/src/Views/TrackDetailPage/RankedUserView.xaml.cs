/*
 * Hosts a XAML view whose IHasSkia members forward surface invalidation and registration to its
 * ImageShadow element, whose own registration is switched off at construction.
 */
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.CustomContentView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TrackDetailPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankedUserView : ContentView, IHasSkia
    {
        public RankedUserView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates ImageShadow; registration then
            // reaches it only through SkiaComponentRegistered.
            ImageShadow.DisableSkiaRegistration();
        }

        public void InvalidateSurface() => ImageShadow.InvalidateSurface();

        public void SkiaComponentRegistered() => ImageShadow.SkiaComponentRegistered();
    }
}
