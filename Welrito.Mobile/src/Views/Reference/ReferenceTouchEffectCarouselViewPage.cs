/*
 * Builds a XAML page that hands a per-class logger to its base, then loads its layout and fills
 * its carousel with sample items.
 */
using NLog;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Reference.SampleData;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Reference
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceTouchEffectCarouselViewPage : PrismPageWithNavigationHeaderBase
    {
        public ReferenceTouchEffectCarouselViewPage() : base(LogManager.GetCurrentClassLogger())
        {
            Build();
        }

        private void Build()

        {
            // Runs first so the XAML-named carousel exists before its items are set.
            InitializeComponent();

            CarouselView.ItemsSource = SampleDataCreator.CreateSampleData(20);
        }
    }
}
