/*
 * Adds a Songs list to the lesson detail page model, derived from the lesson's entries. Nothing
 * here loads data. The constructor listens to the instance's own PropertyChanged. When the base
 * class announces a new LessonEntries value, the handler collects the ActivitiesEntryBaseModel of
 * each exercise entry, keeping their order, and assigns them as a fresh collection. Songs
 * therefore always follows the last LessonEntries notification and has no other source.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Welrito.Common;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.ViewModels._Helper.SongNavigator;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using System.Collections.Generic;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    /// <summary>
    /// Builds the exam page from the lesson page, adding a list of just the songs from the exam's
    /// exercise entries.
    /// </summary>
    public class ExamDetailPageViewModel : LessonDetailPageViewModel
    {
        /// <summary>
        /// Null until LessonEntries first raises a change. After that it is never null, because a
        /// null LessonEntries produces an empty list.
        /// </summary>
        private ObservableCollection<ActivitiesEntryBaseModel> _songs;
        public ObservableCollection<ActivitiesEntryBaseModel> Songs
        {
            get { return _songs; }
            // Assigning Songs raises PropertyChanged for Songs. That notification re-enters the
            // constructor's handler, which ignores it because the name isn't LessonEntries.
            set
            {
                SetProperty(ref _songs, value);
            }
        }

        /// <summary>
        /// All parameters are passed straight to LessonDetailPageViewModel. This class stores no
        /// dependencies of its own.
        /// </summary>
        public ExamDetailPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IAuthManager authManager, ILearnPathProgressFetcher learnPathProgressFetcher, IMobileStorageFactory mobileStorageFactory,
            ILearnPathDataLoader learnPathDataLoader, ICurrentInstrumentHelper currentInstrumentHelper, IMainThreadService mainThreadService,
            ISubscriptionsStateManager subscriptionsStateManager, IPubSubEventManager pubSubEventManager, IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEntryNavigator entryNavigator, IEnvironmentProvider environmentProvider) : base(navigationService,
            pageDialogService, deviceService, behaviorTracker, authManager, learnPathProgressFetcher, mobileStorageFactory, learnPathDataLoader, currentInstrumentHelper,
            mainThreadService, subscriptionsStateManager, pubSubEventManager, freeTrialCancellationOfferManager, entryNavigator, environmentProvider)
        {
            // Songs is built again every time LessonEntries is replaced. Entries that aren't
            // exercises are skipped, and a null LessonEntries gives an empty list.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(LessonEntries))
                {
                    // For example, entries holding exercise A, a non-exercise entry and exercise B
                    // give a list of A's and B's ActivitiesEntryBaseModel, in that order. ToList
                    // fixes the result before it is copied into the collection.
                    var exerciseEntryModels = LessonEntries?.Select(m => m.LessonEntry).Where(e => e is ExerciseModel)
                        .Cast<ExerciseModel>().Select(m => m.ActivitiesEntryBaseModel).ToList() ?? new List<ActivitiesEntryBaseModel>();

                    // A new collection replaces the old one instead of the old one being cleared.
                    // A view bound to Songs receives the whole new list through the single Songs
                    // change notification.
                    Songs = new ObservableCollection<ActivitiesEntryBaseModel>(exerciseEntryModels);
                }
            };
        }
    }
}
