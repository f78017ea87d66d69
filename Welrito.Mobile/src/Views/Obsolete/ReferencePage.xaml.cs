/*
 * Code-behind for a XAML page derived from BasePage; constructing it loads its markup.
 */
using Welrito.Mobile.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Obsolete
{
    public partial class ReferencePage : BasePage
    {
        public ReferencePage()
        {
            // Builds the controls declared in the page's XAML file.
            InitializeComponent();
        }
    }
}
