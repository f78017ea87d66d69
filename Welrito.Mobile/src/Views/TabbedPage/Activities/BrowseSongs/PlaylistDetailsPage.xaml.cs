/*
 * Code-behind for a XAML page that exposes its binding context as a typed view model, pads the top
 * by the safe-area inset, and registers each added IHasSkia element.
 */
using Prism.Mvvm;
using Welrito.Mobile.Common;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaylistDetailsPage
    {
        /// <summary>
        /// Yields null when the binding context is unset or of another type.
        /// </summary>
        public PlaylistDetailsPageViewModel TypedBindingContext => BindingContext as PlaylistDetailsPageViewModel;

        public PlaylistDetailsPage()
        {
            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Only the top inset is kept, so a top inset of 44 gives padding (0, 44, 0, 0).
            Padding = new Thickness(0, safeAreaInsets.Top, 0, 0);
        }

        private void SkiaComponentAdded(object sender, ElementEventArgs e)
        {
            // Elements that do not implement IHasSkia are ignored.
            if (e.Element is IHasSkia skiaComponent)
                RegisterSkiaComponent(skiaComponent);
        }
    }
}
