/*
 * Onboarding choice page that passes the injected orientation service and its own logger to the
 * shared base, then loads its XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Welrito.Mobile.Views.Onboarding
{
	public partial class OnboardingExperiencePage : OnboardingChoicePageBase
	{
		public OnboardingExperiencePage( Welrito.Mobile.Api.DeviceOrientationService.IDeviceOrientationService deviceOrientationService ) : base(deviceOrientationService, NLog.LogManager.GetCurrentClassLogger())
		{
				// Runs after the base constructor finishes, so the base setup is already in place
				// when the XAML content loads.
				InitializeComponent();
		}
	}
}
