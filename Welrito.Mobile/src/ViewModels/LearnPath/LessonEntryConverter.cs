/*
 * Extension methods convert between lesson entry models and their view models. The forward
 * direction builds one LessonEntryViewModel per model in list order and passes the same services
 * to each. It flags an entry as first or last from its index alone. The reverse direction reads
 * back each view model's LessonEntry.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public static class LessonEntryConverter
    {
        public static IList<LessonEntryViewModel> ToLessonEntryViewModels(
            this IList<LessonEntryModel> lessonEntryModels,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEntryNavigator entryNavigator,
            IEnvironmentProvider environmentProvider)
        {
            List<LessonEntryViewModel> lessonEntryViewModels = new();
            // An empty list skips the loop and returns an empty list.
            for (int i = 0; i < lessonEntryModels.Count; i++)
            {
                bool isFirstEntry = false;
                bool isLastEntry = false;
                // With a single model, index 0 passes both checks, so that one entry is marked
                // first and last at once; with three models only index 0 is first and only index 2
                // is last.
                if (i == 0)
                {
                    isFirstEntry = true;
                }

                if (i == lessonEntryModels.Count - 1)
                {
                    isLastEntry = true;
                }

                lessonEntryViewModels.Add(new LessonEntryViewModel(
                    navigationService,
                    pageDialogService,
                    deviceService,
                    behaviorTracker,
                    authManager,
                    mobileStorageFactory,
                    mainThreadService,
                    entryNavigator,
                    lessonEntryModels[i],
                    isFirstEntry,
                    isLastEntry,
                    environmentProvider));
            }

            return lessonEntryViewModels;
        }

        /// <summary>
        /// Builds a new list in the same order as the view models. Adding or removing items in it
        /// leaves the view model list unchanged.
        /// </summary>
        public static IList<LessonEntryModel> ToLessonEntryModels(
            this IList<LessonEntryViewModel> lessonEntryViewModels) =>
            lessonEntryViewModels.Select(l => l.LessonEntry).ToList();
    }
}
