/*
 * Resource dictionary backed by XAML markup that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Theming.v2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Style : ResourceDictionary
    {
        public Style()
        {
            // Fills this dictionary with the resources defined in the paired XAML.
            InitializeComponent();
        }
    }
}
