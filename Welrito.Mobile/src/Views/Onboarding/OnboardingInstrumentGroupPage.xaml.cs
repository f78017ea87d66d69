/*
 * Code-behind for an onboarding page: it hands the injected orientation service and an NLog logger
 * named for this class to the shared onboarding base, then builds its XAML layout.
 */
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding
{
	public partial class OnboardingInstrumentGroupPage : OnboardingPageBase
	{
		public OnboardingInstrumentGroupPage(IDeviceOrientationService deviceOrientationService) : base(deviceOrientationService, NLog.LogManager.GetCurrentClassLogger())
		{
			// Loads the controls declared in the page's XAML, so they exist only after this call.
			InitializeComponent();
		}
	}
}
