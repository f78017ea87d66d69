/*
 * Code-behind for a compiled-XAML page that gives its navigation-header base a class logger, loads
 * the markup, then registers the fade-out overlay.
 */
using Prism.Navigation;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.LearnPath;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExplanationDetailPage : PrismPageWithNavigationHeaderBase
    {
        public ExplanationDetailPage(): base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            // This must follow InitializeComponent, because FadeOutOverlay is a XAML-named field
            // that is assigned only when the markup loads.
            this.RegisterSkiaComponent(FadeOutOverlay);
        }
    }
}
