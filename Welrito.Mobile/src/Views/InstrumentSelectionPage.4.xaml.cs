/*
 * Code-behind for a XAML page derived from PrismPageBase, whose only logic is a constructor that
 * builds the page from its compiled markup.
 */
using FFImageLoading.Svg.Forms;
using Welrito.Mobile.Common.Extensionmethods;
using Welrito.Mobile.Common.Log;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.CustomControls.CustomSlider;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Model;
using Welrito.Mobile.Views.Helper;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace Welrito.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstrumentSelectionPage : PrismPageBase
    {
        public InstrumentSelectionPage()
        {
            // Creates the controls declared in the XAML, so any code using named elements must run
            // after this call, when they are no longer null.
            InitializeComponent();
        }
    }
}
