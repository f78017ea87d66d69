/*
 * Asks how much playing experience the user has, with the current instrument's name as the page
 * title. It records the chosen value as a tracking user property. The "None" choice leads to the
 * no-experience page, and any other choice leads to the learning page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingExperiencePageViewModel : OnboardingChoiceViewModelBase<OnboardingChoiceModel>
    {
        private const string NoneExperience = "None";

        public OnboardingExperiencePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService, ICurrentInstrumentHelper currentInstrumentHelper,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService,
                deviceService, behaviorTracker, authManager, mobileStorageFactory,
                mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            // Reads the instrument from cache, so it has to have been cached earlier in
            // onboarding.
            var instrument = currentInstrumentHelper.GetCurrentCachedInstrument();

            Title = instrument.Name;
        }

        protected override Task ContinueWithSelectionAsync(OnboardingChoiceModel selectedItem)
        {
            BehaviorTracker.SetUserProperty("Experience", selectedItem.Value);

            // Only the "None" value branches to the no-experience page. "FewMonths" and
            // "MoreThanAYear" both go to the learning page.
            return NavigateAsync(selectedItem.Value == NoneExperience ? "OnboardingNoExperiencePage" : "OnboardingLearningPage");
        }

        /// <summary>
        /// Ignores the navigation parameters and returns three fixed localized choices, with "None"
        /// listed first.
        /// </summary>
        protected override IReadOnlyList<OnboardingChoiceModel> SetItems(INavigationParameters navigationParameters)
        {
            var items = new[]
            {
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingExperienceNeverPlayedBefore"), NoneExperience, 1),
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingExperienceFewMonths"), "FewMonths", 2),
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingExperienceOverYear"), "MoreThanAYear", 3)
            };
            return items;
        }
    }
}
