/*
 * Code-behind for a XAML-defined control; the constructor only loads its markup through
 * InitializeComponent.
 */
using Welrito.Mobile.Resources;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public partial class CustomSwitch
    {
        public CustomSwitch()
        {
            InitializeComponent();
        }
    }
}
