/*
 * One step of the onboarding flow. Its only behaviour is to send the user on to the notification
 * page when the base class calls ContinueAsync. Every dependency is passed straight to the base,
 * together with a logger for this class.
 */
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingGreatChoicePageViewModel : OnboardingViewModelBase
    {
        public OnboardingGreatChoicePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                                                  IDeviceService deviceService, IBehaviorTracker behaviorTracker,
                                                  IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                                  IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                   mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
        }

        protected override Task ContinueAsync()
        {
            // Returns the navigation task instead of awaiting it, so the method needs no async
            // state machine and the caller awaits the navigation itself.
            return this.NavigateAsync("OnboardingNotificationPage");
        }
    }
}
