/*
 * Builds this page's XAML-defined content and, when a touch effect reports a completed touch,
 * shows an alert.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using Xamarin.CommunityToolkit.Effects;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Reference
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceTouchEffectScrollViewPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// The base page receives a logger named after this class.
        /// </summary>
        public ReferenceTouchEffectScrollViewPage() : base(LogManager.GetCurrentClassLogger())
        {
            this.Build();
        }

        private void Build()
        {
            this.InitializeComponent();
        }

        void TouchEff_Completed(object sender, TouchCompletedEventArgs e)
        {
            // The alert goes through the application's main page, not this page instance.
            Application.Current.MainPage.DisplayAlert("Tap!", "The Completed event was fired", "Cancel");
        }
    }
}
