/*
 * Asks the user for an age bracket during onboarding and always continues to the experience page.
 * It builds five fixed choices, each carrying a bracket string as its value. On continue, it
 * records that value as a tracking user property and sets whether the user counts as being in the
 * proper age group, for the promising-user data collector.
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
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingAgePageViewModel : OnboardingChoiceViewModelBase<OnboardingChoiceModel>
    {
        /// <summary>
        /// Name of the behavior-tracking user property that receives the selected bracket string.
        /// </summary>
        private const string AgeClassParamKey = "AgeClass";

        /// <summary>
        /// These strings are both the choice values and what the tracker records, so changing one
        /// changes the reported data.
        /// </summary>
        private const string AgeUnder15 = "<15";
        private const string Age15To30 = "15-30";
        private const string Age31To50 = "31-50";
        private const string Age51To66 = "51-66";
        private const string Age67AndOlder = ">66";

        private readonly IPromisingUserDataCollector _promisingUserDataCollector;

        public OnboardingAgePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService, IPromisingUserDataCollector promisingUserDataCollector,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService,
                deviceService, behaviorTracker, authManager, mobileStorageFactory,
                mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _promisingUserDataCollector = promisingUserDataCollector;
        }


        /// <summary>
        /// Called by the base class only when exactly one item is selected.
        /// </summary>
        protected override Task ContinueWithSelectionAsync(OnboardingChoiceModel selectedItem)
        {
            BehaviorTracker.SetUserProperty(AgeClassParamKey, selectedItem.Value);

            // Only the two middle-aged brackets set this flag. For example, "15-30" and ">66" both
            // leave it false.
            _promisingUserDataCollector.IsInProperAgeGroup = selectedItem.Value == Age31To50 ||
                                                             selectedItem.Value == Age51To66;

            return NavigateAsync("OnboardingExperiencePage");
        }

        /// <summary>
        /// Ignores the navigation parameters and always returns the same five localized choices.
        /// </summary>
        protected override IReadOnlyList<OnboardingChoiceModel> SetItems(INavigationParameters navigationParameters)
        {
            return new[]
            {
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingAgeUnder15"), AgeUnder15, 1),
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingAge15To30"), Age15To30, 2),
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingAge31to50"), Age31To50, 3),
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingAge51to66"), Age51To66, 4),
                new OnboardingChoiceModel(ResxHelper.Localize("OnboardingAge67AndOlder"), Age67AndOlder, 5),
            };
        }
    }
}
