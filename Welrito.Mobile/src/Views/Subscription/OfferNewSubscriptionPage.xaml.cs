/*
 * Code-behind for a page that locks the device to portrait while the page is shown and unlocks it
 * when the page goes away. It also sets its padding from the safe-area insets and its margins from
 * the page's own width and height.
 */
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class OfferNewSubscriptionPage : PrismPageBase
{
    private readonly IDeviceOrientationService _deviceOrientationService;

    /// <summary>
    ///     Constructor for <see cref="OfferNewSubscriptionPage" />
    /// </summary>
    public OfferNewSubscriptionPage(IDeviceOrientationService deviceOrientationService) : base(
        NLog.LogManager.GetCurrentClassLogger())
    {
        _deviceOrientationService = deviceOrientationService;
        InitializeComponent();
    }

    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        // Only the bottom inset is applied; the top, left and right padding stay zero.
        Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
    }

    protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
    {
        // Margins scale with the page size. On a 400×800 page this gives sides of 40 and a top of
        // 80, or a top of 160 on Large screens.
        var sidePadding = 0.1 * Width;
        var topPadding = 0.1 * Height;

        if (screenSize == DeviceScreenSize.Large)
        {
            topPadding = 0.2 * Height;
        }
        
        CloseButton.Margin = new Thickness(sidePadding);
        TitleContainer.Margin = new Thickness(sidePadding, topPadding, sidePadding, 0);
        // Only the sides are set here; the top and bottom margins are zero.
        BottomContainer.Margin = new Thickness(sidePadding, 0);
    }

    protected override void SafeOnAppearing()
    {
        _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
    }

    protected override void SafeOnDisappearing()
    {
        // This undoes the portrait lock from SafeOnAppearing, so the lock does not outlast the
        // page.
        _deviceOrientationService.UnlockOrientation();
    }
}
