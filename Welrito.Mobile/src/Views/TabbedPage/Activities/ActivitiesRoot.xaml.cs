/*
 * Gives the scroll view fixed 20-unit side padding, then, when safe-area insets are set, adds the
 * top inset while keeping the sides.
 */
using Welrito.Mobile.Interfaces.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitiesRoot : ContentView, ISafeAreaInsetsAware
    {
        private readonly Thickness _defaultContentPadding;
        
        public ActivitiesRoot()
        {
            InitializeComponent();
            _defaultContentPadding = new Thickness(20, 0, 20, 0);
            ContentScrollView.Padding = _defaultContentPadding;
        }

        public void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Example: a top inset of 44 yields padding (20, 44, 20, 0); the other insets are
            // ignored and bottom padding resets to zero.
            var contentPadding = new Thickness(_defaultContentPadding.Left, safeAreaInsets.Top, _defaultContentPadding.Right, 0);
            ContentScrollView.Padding = contentPadding;
        }
    }
}
