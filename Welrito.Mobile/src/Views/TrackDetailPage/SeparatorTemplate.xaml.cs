/*
 * Code-behind for a Xamarin.Forms DataTemplate whose content is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TrackDetailPage
{
    public partial class SeparatorTemplate : Xamarin.Forms.DataTemplate
    {
        public SeparatorTemplate()
        {
            // Loads the XAML-declared content; without this call the template stays empty.
            InitializeComponent();
        }
    }
}
