/*
 * Lays out a subscription page whose margins scale with the page size and whose content clears the
 * bottom safe-area inset. While the page is visible, the device is held in portrait orientation.
 * The lock is set when the page appears and released when it disappears.
 */
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Utility.Extensions;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.MainPageNavigation;
using Microsoft.Maui.Controls.Xaml;

namespace Welrito.Mobile.Views.Subscription;

[XamlFilePath("Views/Subscription/BlackFridaySubscriptionPage.xaml")]
public partial class BlackFridaySubscriptionPage : PrismPageBase
{
    private readonly IDeviceOrientationService _deviceOrientationService;

    public BlackFridaySubscriptionPage(IDeviceOrientationService deviceOrientationService) : base(NLog.LogManager.GetCurrentClassLogger())
    {
        _deviceOrientationService = deviceOrientationService;
        InitializeComponent();
    }

    #region Set Safe Area Padding

    /// <summary>
    /// Only the bottom inset is applied; top, left and right padding stay zero.
    /// </summary>
    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
    }

    #endregion

    #region ResizeScreen

    protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
    {
        // Margins are fractions of the current page size, so a 400-wide page gets 40 on each side.
        var leftRightMargin = 0.1 * Width;
        var topMargin = 0.1 * Height;

        if (screenSize == DeviceScreenSize.Large)
        {
            // Large screens push the title lower, so a height of 1000 gives 200 instead of 100.
            topMargin = 0.2 * Height;
        }

        // The same margin is applied to all four sides of the close button.
        CloseButton.Margin = new Thickness(leftRightMargin);
        TitleContainer.Margin = new Thickness(leftRightMargin, topMargin, leftRightMargin, 0);
        BottomContainer.Margin = new Thickness(leftRightMargin, 0);
    }

    #endregion

    #region Screen Appearing and Disapearring Logic

    protected override void SafeOnAppearing()
    { 
        _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
    }

    protected override void SafeOnDisappearing()
    {
        // Releases the portrait lock taken on appearing, so other pages can rotate again.
        _deviceOrientationService.UnlockOrientation();
    }

    #endregion
}
