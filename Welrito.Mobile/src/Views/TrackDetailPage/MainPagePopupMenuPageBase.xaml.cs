/*
 * Popup menu page for the track detail view; its content is declared in compiled XAML.
 */
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TrackDetailPage
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class TrackDetailPagePopupMenu : Welrito.Mobile.Views.Base.PopupMenuPageBase
    {
        public TrackDetailPagePopupMenu()
        {
            // Builds the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
