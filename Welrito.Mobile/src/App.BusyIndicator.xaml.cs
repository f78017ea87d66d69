/*
 * Keeps app-wide static defaults and builds a control template that lays a busy spinner over the
 * templated content. The template's grid takes the templated control's BindingContext. The frame's
 * visibility then follows ShowBusyIndicator and the spinner's running state follows IsBusy on that
 * context. The frame's background is read from the app's resources through GetBrushResource.
 */
using System;
using System.Linq;
using NLog;
using Welrito.Common;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

// ReSharper disable InconsistentNaming

namespace Welrito.Mobile
{
	public partial class App
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Fixed configuration values. The two welcome-offer durations agree, since 10 hours is
		/// 36000 seconds. The Android CPU-fallback entries are copied from the default device infos
		/// into a new dictionary.
		/// </summary>
		private static RestClient.Proxy.Models.Configuration _unauthorizedConfiguration =
			new RestClient.Proxy.Models.Configuration(
				storageAuthenticationTimeoutInMinutes: 30,
				clientCacheActive: true,
				absoluteClientCacheExpirationInSeconds: 3600,
				asyncReloadClientCacheExpirationInSeconds: 30,
				androidDevicesWithCpuFallback: new AndroidDevicesWithCpuFallback(
					DefaultAndroidDevicesWithFallback.ClientDeviceInfos.ToDictionary(e => e.Key, e => e.Value)),
				welcomeOfferDurationInHours: 10,
				challengeHistoryLimit: 4,
				profileChallengeHistoryLimit: 4,
				lessonBookingSupported: false,
				dailyPlayTimeGoalInSeconds: 300,
				weeklyGoalNumberOfDays: 3,
				videoSeriesEnabled: false,
				welcomeOfferDurationInSeconds: 36000); // ReSharper disable once InconsistentNaming
		
		/// <summary>
		/// Evaluated on the first read of Value, then cached.
		/// </summary>
		public static readonly Lazy<bool> IsEmulator = new Lazy<bool>(() => DeviceInfo.DeviceType == DeviceType.Virtual);

		private ControlTemplate CreateBusyIndicatorTemplate()
		{
			return new ControlTemplate(() =>
			{
				var grid = new Grid();
				// Ties the grid's BindingContext to the templated control's, so the bindings below
				// resolve against it.
				grid.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));

				var presenter = new ContentPresenter();
				AbsoluteLayout.SetLayoutBounds(presenter, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(presenter, AbsoluteLayoutFlags.All);
				grid.Children.Add(presenter);

				// The corner radius is half the 50-unit size on Android, which gives a circle, a
				// quarter of it on iOS, and square elsewhere.
				var frame = new Frame
				{
					Background = GetBrushResource("TransparentShadowColor"),
					HasShadow = false,
					HeightRequest = 50,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 50,
					CornerRadius = Device.RuntimePlatform == Device.iOS
						? 12.5f
						: Device.RuntimePlatform == Device.Android ? 25f : 0f
				};
				// FallbackValue keeps the overlay hidden when the binding cannot supply
				// ShowBusyIndicator.
				frame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator") { FallbackValue = false });

				var indicator = new ActivityIndicator
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Color = Color.White
				};
				indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

				frame.Content = indicator;
				// Added after the presenter, so the frame is drawn above the content.
				grid.Children.Add(frame);
				return grid;
			});
		}

		private Brush GetBrushResource(string key)
		{
			var value = Resources[key];
			// A Color resource is wrapped in a new SolidColorBrush. Any other value is cast to
			// Brush, which throws InvalidCastException if the value is neither.
			return value is Color color ? new SolidColorBrush(color) : (Brush)value;
		}
	}
}
