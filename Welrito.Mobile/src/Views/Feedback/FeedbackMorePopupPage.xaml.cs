/*
 * Fits a feedback popup to its space by dropping safe-area padding, shrinking the feedback editor
 * on short screens and padding the container on non-large screens, then unlocks device orientation
 * when the page is left.
 */
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Views.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Feedback
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FeedbackMorePopupPage : PrismPopupPageBase, INavigatedAware
  {
    private readonly IDeviceOrientationService _deviceOrientationService;

    private double _width;
    private double _height;

    public FeedbackMorePopupPage(IDeviceOrientationService deviceOrientationService) : base(NLog.LogManager.GetCurrentClassLogger())
    {
      _deviceOrientationService = deviceOrientationService;

      InitializeComponent();
    }

    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
      // better to force zero padding as we are based on the page anyway
      Padding = new Thickness(0);
    }

    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);

      // When the check against the last stored size fails, nothing is stored or resized.
      if (!this.IsSizeAllocated(_width, _height))
      {
        return;
      }

      _width = width;
      _height = height;

      // Keeps the editor plus 570 units within the height, never below 50. For example, height 600
      // with a request of 100 gives max(50, 30) = 50, while height 800 leaves it unchanged.
      if (height <= FeedbackEditor.HeightRequest + 570)
      {
        FeedbackEditor.HeightRequest = Math.Max(50, height - 570);
      }

      if (this.GetScreenSize() != DeviceScreenSize.Large)
      {
        // 24 units horizontally and 80 vertically.
        Container.Padding = new Thickness(24, 80);
      }
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
      _deviceOrientationService.UnlockOrientation();
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {

    }
  }
}
