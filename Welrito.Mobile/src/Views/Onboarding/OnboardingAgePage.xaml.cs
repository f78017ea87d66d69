/*
 * Builds an onboarding page on OnboardingChoicePageBase, handing it the orientation service and a
 * class logger.
 */
using Welrito.Mobile.Api.DeviceOrientationService;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NLog;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class OnboardingAgePage : OnboardingChoicePageBase
    {
        /// <summary>
        /// The logger is named after OnboardingAgePage, not the base class.
        /// </summary>
        public OnboardingAgePage( IDeviceOrientationService deviceOrientationService )
            : base( deviceOrientationService, LogManager.GetCurrentClassLogger() )
        {
            // Runs after the base constructor, so the service and logger are set before the XAML
            // elements load.
            InitializeComponent();
        }
    }
}
