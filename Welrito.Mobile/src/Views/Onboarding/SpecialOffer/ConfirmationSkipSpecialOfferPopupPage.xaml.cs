using NLog;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding.SpecialOffer
{
    public partial class ConfirmationSkipSpecialOfferPopupPage : PrismPopupPageBase
    {
        public ConfirmationSkipSpecialOfferPopupPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Ignores the insets and keeps zero padding, matching HasSystemPadding="False" in the
        /// XAML, so the background reaches the screen edges.
        /// </summary>
        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            Padding = new Thickness(0, 0, 0, 0);
        }
    }
}
