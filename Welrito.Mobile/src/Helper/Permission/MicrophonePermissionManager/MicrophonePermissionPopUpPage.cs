/*
 * Code-behind for a popup page built from compiled XAML, which hands its class logger to the base
 * class.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Helper.Permission.MicrophonePermissionManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MicrophonePermissionPopUpPage : PrismPopupPageBase
    {
        public MicrophonePermissionPopUpPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            // Loads the compiled XAML markup; controls named in it are null until this runs.
            InitializeComponent();
        }
    }
}
