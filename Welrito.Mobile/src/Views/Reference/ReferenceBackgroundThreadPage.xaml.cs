/*
 * Xamarin.Forms page code-behind whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Reference
{
    public partial class ReferenceBackgroundThreadPage : ContentPage
    {
        public ReferenceBackgroundThreadPage()
        {
            InitializeComponent();
        }
    }
}
