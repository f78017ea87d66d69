/*
 * Builds the onboarding question about how the user learned before. SetItems supplies six
 * localized options in shuffled order. SelectItem flips one entry on or off, so any number can be
 * chosen, and then raises a change for IsValid. ContinueWithSelectionAsync reads every selected
 * entry from Choices when the user continues, stores them as user properties and moves to the song
 * page.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingLearningPageViewModel : OnboardingChoiceViewModelBase<OnboardingChoiceModel>
    {
        public OnboardingLearningPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, ICurrentInstrumentHelper currentInstrumentHelper, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            // Arrange: Setting up the ViewModel
            var currentInstrument = currentInstrumentHelper.GetCurrentCachedInstrument();
            // The title is read once from the cached current instrument at construction, so a
            // later change of instrument does not update it.
            Title = currentInstrument.Name;
        }

        /// <inheritdoc/>
        protected override Task ContinueWithSelectionAsync(OnboardingChoiceModel selectedItem)
        {
            // Act: Continue with the selection
            var learnedPrev = StringUtil.JoinString(Choices.Where(c => c.IsSelected).Select(x => x.Value), ",");
            // Both strings keep the order of Choices, which is the shuffled display order. For
            // example, if "Books" is shown first and "AnotherApp" fourth and both are selected,
            // the results are "Books,AnotherApp" and "0,3". The invariant culture keeps the digits
            // unlocalized.
            var learnedPrevOrdinals = StringUtil.JoinString(Choices.Where(c => c.IsSelected).Select(x => x.Ordinal.ToString(CultureInfo.InvariantCulture)), ",");

            // Track the selection to identify users with the same learning experience.
            BehaviorTracker.SetUserProperties(new Dictionary<string, object>
                                              {
                                                  { "LearnedPrev", learnedPrev },
                                                  { "LearnedPrevOrdinals", learnedPrevOrdinals }
                                              });
            // The next page does not depend on which options were picked.
            return NavigateAsync("OnboardingSongPage");
        }

        /// <inheritdoc/>
        protected override IReadOnlyList<OnboardingChoiceModel> SetItems(INavigationParameters navigationParameters)
        {
            // Each tuple pairs the localized display text with a fixed English value, so the
            // tracked value stays the same in every app language.
            var items = new List<(string, string)>
            {
                (ResxHelper.Localize("OnboardingLearningPrivateLessons"), "PrivateLessons"),
                (ResxHelper.Localize("OnboardingLearningGroupLessons"), "GroupLessons"),
                (ResxHelper.Localize("OnboardingLearningBooks"), "Books"),
                (ResxHelper.Localize("OnboardingLearningFamily"), "FamilyOrFriends"),
                (ResxHelper.Localize("OnboardingLearningOnlineTutorials"), "OnlineTutorials"),
                (ResxHelper.Localize("OnboardingLearningAnotherApp"), "AnotherApp")
            };
            var shuffledItems = items.Shuffle();
            // The ordinal is the index after shuffling, so it records where the option appeared on
            // screen rather than its place in the list above.
            return shuffledItems.Select((item, i) => new OnboardingChoiceModel(text: item.Item1, value: item.Item2, ordinal: i)).ToList();
        }

        /// <inheritdoc/>
        protected override void SelectItem(OnboardingChoiceModel selectedItem)
        {
            // Arrange: Setting up the method
            selectedItem.IsSelected = !selectedItem.IsSelected;

            // Assert: Update IsValid State
            RaisePropertyChanged(nameof(IsValid));
        }
    }
}
