/*
 * Drives an onboarding question with two options, self-study and online lessons. SetItems returns
 * two localized choices with ordinals 1 and 2, and ContinueWithSelectionAsync maps the chosen
 * ordinal back to a tracking label, so the ordinals in both methods must stay in step. For
 * example, ordinal 2 becomes "OnlineLessons", and any ordinal other than 1 or 2 is recorded as
 * "Unknown". The label is stored as a user property before the call that navigates to the age
 * page, so it is recorded whatever the navigation does.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    /// <summary>
    /// Single-choice question about the preferred learning method, with two options.
    /// </summary>
    public class OnboardingPreferredLearningMethodPageViewModel : OnboardingChoiceViewModelBase<OnboardingChoiceModel>
    {
        /// <summary>
        /// Keeps no state of its own: every dependency goes straight to the base class, together
        /// with a logger created for this class.
        /// </summary>
        public OnboardingPreferredLearningMethodPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
        }

        /// <inheritdoc/>
        protected override Task ContinueWithSelectionAsync(OnboardingChoiceModel selectedItem)
        {
            // Arrange: Setting up the method
            var preferredLearningType = selectedItem.Ordinal switch
            {
                1 => "SelfStudy",
                2 => "OnlineLessons",
                _ => "Unknown"
            };            

            // Track the selection to identify users with the same learning experience.
            BehaviorTracker.SetUserProperty("PreferredLearningMethod", preferredLearningType);
            // This screen leads on to the age page, unlike the other question screens shown.
            return NavigateAsync("OnboardingAgePage");
        }

        /// <inheritdoc/>
        protected override IReadOnlyList<OnboardingChoiceModel> SetItems(INavigationParameters navigationParameters)
        {
            // Act: Filling the items
            return new[]
                   {
                       new OnboardingChoiceModel(
                           text: ResxHelper.Localize("OnboardingPreferredLearningMethodSelfStudyTitle"),
                           value: ResxHelper.Localize("OnboardingPreferredLearningMethodSelfStudySubtitle"),
                           ordinal: 1),

                       new OnboardingChoiceModel(
                           text: ResxHelper.Localize("OnboardingPreferredLearningMethodOnlineLessonsTitle"),
                           value: ResxHelper.Localize("OnboardingPreferredLearningMethodOnlineLessonsSubtitle"),
                           ordinal: 2)
                   };
        }
    }
}
