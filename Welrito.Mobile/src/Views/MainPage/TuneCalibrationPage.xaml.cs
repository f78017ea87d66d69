/*
 * Builds the page from its XAML, giving the base page an NLog logger named after this class.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class TuneCalibrationPage : PrismPageWithNavigationHeaderBase
    {
        public TuneCalibrationPage()
            : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the XAML-named GradientContentView
            // field; before that call it is null.
            RegisterSkiaComponent(GradientContentView);
        }
    }
}
