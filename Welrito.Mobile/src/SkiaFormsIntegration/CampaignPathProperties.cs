using Welrito.Mobile.CanvasComponents.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    /// <summary>
    /// Sizes of the campaign path drawing, taken from the app's font sizes (Fonts.xaml).
    /// </summary>
    public class CampaignPathProperties : ICampaignPathProperties
    {
        public float CampaignPathEdgeLabelFontSize => (float)(double)Application.Current.Resources["FontSizeNormal"];
    }
}
