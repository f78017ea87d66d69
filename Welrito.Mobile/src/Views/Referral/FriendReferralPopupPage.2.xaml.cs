/*
 * Popup page code-behind that loads its XAML, passes a class logger to its base, and sets the
 * container margin by screen size.
 */
using Welrito.Mobile.Enums;

namespace Welrito.Mobile.Views.Referral;

public partial class FriendReferralPopupPage : Base.PrismPopupPageBase
{
    public FriendReferralPopupPage() : base(NLog.LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
    }

    protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
    {
        // Small screens get a margin of 24; any other size falls to the discard arm and gets 40.
        Container.Margin = screenSize switch
        {
            DeviceScreenSize.Small => 24,
            _ => 40,
        };
    }
}
