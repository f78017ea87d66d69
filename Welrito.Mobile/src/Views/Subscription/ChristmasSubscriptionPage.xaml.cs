/*
 * Sizes a portrait-only subscription page from its safe-area insets and measured width and height.
 * Orientation is locked while the page is visible and unlocked when it disappears.
 */
using Microsoft.Extensions.Logging;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class ChristmasSubscriptionPage : PrismPageBase
{
	private readonly IDeviceOrientationService _deviceOrientationService;

	public ChristmasSubscriptionPage(IDeviceOrientationService deviceOrientationService) : base(
		NLog.LogManager.GetCurrentClassLogger())
	{
		_deviceOrientationService = deviceOrientationService;
		InitializeComponent();
	}

	public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
	{
		// The headline's top padding changes only when there is a top inset, so the inset 47 gives
		// 77.
		if (safeAreaInsets.Top > 0)
		{
			HeadlineContainer.Padding = new Thickness(40, safeAreaInsets.Top + 30, 40, 0);
		}

		Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
	}

	protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
	{
		// Side padding is 10% of the page width, so a width of 393 gives 39.3.
		var paddingFactor = ((double)10 / 100) * Width;
		BottomContainer.Padding = new Thickness(paddingFactor, 50, paddingFactor, 0);

		ChristmasTreeImage.SetHeightBasedOnWidth(393, 350, this, 0, 700);

		var maxHeightForStarsBackgroundImage = Height * 0.7;
		StarsBackgroundImage.SetHeightBasedOnWidth(393, 589, this);
		// A stars image taller than 70% of the page gets a negative top margin of the excess: at
		// height 800 the cap is 560, and a request of 600 gives -40.
		if (StarsBackgroundImage.HeightRequest > maxHeightForStarsBackgroundImage)
		{
			var difference = maxHeightForStarsBackgroundImage - StarsBackgroundImage.HeightRequest;
			StarsBackgroundImage.Margin = new Thickness(0, difference, 0, 0);
		}
	}

	protected override void SafeOnAppearing()
	{
		_deviceOrientationService.LockOrientation(Microsoft.Maui.Devices.DisplayOrientation.Portrait);
	}

	protected override void SafeOnDisappearing()
	{
		_deviceOrientationService.UnlockOrientation();
	}
}
