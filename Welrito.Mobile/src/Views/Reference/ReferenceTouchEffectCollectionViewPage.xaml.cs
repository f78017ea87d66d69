/*
 * Shows a page whose collection view is filled with 100 generated sample items once its XAML is
 * loaded.
 */
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Reference.SampleData;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Reference
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceTouchEffectCollectionViewPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Hands the base page a logger named after this class.
        /// </summary>
        public ReferenceTouchEffectCollectionViewPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            Build();
        }

        private void Build()
        {
            InitializeComponent();

            // Must run after InitializeComponent, which loads the XAML that defines this view.
            CollectionView.ItemsSource = SampleDataCreator.CreateSampleData(100);
        }
    }
}
