/*
 * Code-behind for a popup typed to PlayStartDelayViewModel with a bool result; the constructor
 * just loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Welrito.Mobile.Resources;


namespace Welrito.Mobile.CustomDialogs.PlayStartDelay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayStartDelayView : PopupViewBase<PlayStartDelayViewModel, bool>
    {
        public PlayStartDelayView()
        {
            InitializeComponent();
        }
    }
}
