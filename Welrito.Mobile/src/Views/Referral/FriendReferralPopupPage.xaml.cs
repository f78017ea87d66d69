/*
 * Code-behind for a referral popup that hands its class logger to the popup base and sets the
 * margin of its Container element by screen size.
 */
using NLog;
using Welrito.Mobile.Enums;
using Welrito.Mobile.ViewModels.Referral;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Referral
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FriendReferralPopupPage : PrismPopupPageBase
    {
        public FriendReferralPopupPage()
                : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        protected override void OnScreenSizeAllocated(
                DeviceScreenSize screenSize)
        {
            // Small screens get a uniform 24-unit margin; every other DeviceScreenSize value falls
            // to the 40-unit branch.
            Container.Margin = screenSize == DeviceScreenSize.Small
                    ? new Thickness(24)
                    : new Thickness(40);
        }
    }
}
