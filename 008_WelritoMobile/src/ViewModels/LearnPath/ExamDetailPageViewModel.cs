using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Model.LearnPath.Exercices;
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
        private ObservableCollection<ActivitiesEntryBaseModel> _songs;
        public ObservableCollection<ActivitiesEntryBaseModel> Songs
        {
            get { return _songs; }
            set
            {
                SetProperty(ref _songs, value);
            }
        }

        public ExamDetailPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IAuthManager authManager, ILearnPathProgressFetcher learnPathProgressFetcher, ISubscriptionsStateManager subscriptionsStateManager,
            ISongNavigator songNavigator, IMobileStorageFactory mobileStorageFactory, IWebRequestManager webRequestManager, IEventAggregator eventAggregator) : base(navigationService,
            pageDialogService, deviceService, behaviorTracker, authManager, learnPathProgressFetcher, subscriptionsStateManager, songNavigator, mobileStorageFactory, webRequestManager, eventAggregator)
        {
            // Songs is built again every time LessonEntries is replaced. Entries that aren't
            // exercises are skipped, and a null LessonEntries gives an empty list.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(LessonEntries))
                {
                    var exerciseEntryModels = LessonEntries?.Select(m => m.LessonEntry).Where(e => e is ExerciseModel)
                        .Cast<ExerciseModel>().Select(m => m.ActivitiesEntryBaseModel).ToList() ?? new List<ActivitiesEntryBaseModel>();

                    Songs = new ObservableCollection<ActivitiesEntryBaseModel>(exerciseEntryModels);
                }
            };
        }
    }
}
