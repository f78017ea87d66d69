/*
 * Code-behind for a compiled XAML Prism page that builds its view and registers the FadeOutOverlay
 * element with the base page's Skia handling.
 */
using NLog;
using Prism.Navigation;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FreeTrialCancellationReasonPage : PrismPageBase
    {
        public FreeTrialCancellationReasonPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            
            // Must follow InitializeComponent, which creates FadeOutOverlay from the XAML.
            RegisterSkiaComponent(FadeOutOverlay);
        }
    }
}
