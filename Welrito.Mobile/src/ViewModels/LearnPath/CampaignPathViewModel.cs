/*
 * Shows the learning path for the selected course and sends a tapped node to a lesson, exam or
 * subscription page. Loading runs once per instance: LoadDataAsync reads the premium state, then
 * ProvideDataAsync fetches the selected course, max difficulty, path grid and lesson progress and
 * hands them to ProvideDataCommand. Course-selection and subscription events rerun
 * ProvideDataAsync. Coming back from a lesson page refreshes just that lesson through
 * UpdateLessonProgressCommand. The loading code, the tap handler and both commands all read the
 * shared _isUserPremium flag.
 */
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.CampaignPath;
using Welrito.Mobile.MobileStorage;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.ViewModels._Helper.CourseSelectionManager;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels._Helper.MaxDifficultyFetcher;
using System.Collections.Generic;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class CampaignPathViewModel : TabViewModel, INavigatedAware
    {
        private readonly IWebRequestManager _webRequestManager;
        private readonly IMaxDifficultyFetcher _maxDifficultyFetcher;
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly ICourseSelectionManager _courseSelectionManager;

        /// <summary>
        /// Fetched on every ProvideDataAsync and passed to lesson pages as MaxDifficulty; zero
        /// until the first fetch completes.
        /// </summary>
        private int _maxDifficulty;
        private CourseModel _activeCourse;
        private bool _isCourseSelectionSupported;

        public CourseModel ActiveCourse
        {
            get { return _activeCourse; }
            set
            {
                // ActiveCourseTitle is computed from ActiveCourse, so its change is raised here by
                // hand whenever the course is set.
                SetProperty(ref _activeCourse, value);
                RaisePropertyChanged(nameof(ActiveCourseTitle));
            }
        }

        public bool IsCourseSelectionSupported
        {
            get { return _isCourseSelectionSupported; }
            set { SetProperty(ref _isCourseSelectionSupported, value); }
        }

        public string ActiveCourseTitle
        {
            // Built as the localized level label, then LevelNumber and Headline, e.g. level 3 with
            // headline Basics gives the label followed by 3 - Basics; with no course the title is
            // empty.
            get { return ActiveCourse == null ? "" : $"{ResxHelper.Localize("CourseSelectionPageLevelLabel")} {ActiveCourse?.LevelNumber} - {ActiveCourse?.Headline}"; }
        }

        /// <summary>
        /// Has no default value and is assigned from outside; UpdateLessonProgressAsync executes it
        /// directly, so it must be set before a lesson page returns here.
        /// </summary>
        private ICommand _updateLessonProgressCommand;
        public ICommand UpdateLessonProgressCommand
        {
            get { return _updateLessonProgressCommand; }
            set { SetProperty(ref _updateLessonProgressCommand, value); }
        }

        /// <summary>
        /// Has no default value and is assigned from outside; if it is unassigned when
        /// ProvideDataAsync reaches it, the resulting exception is caught and reported through
        /// HandleError like a failed fetch.
        /// </summary>
        private ICommand _provideDataCommand;
        public ICommand ProvideDataCommand
        {
            get { return _provideDataCommand; }
            set { SetProperty(ref _provideDataCommand, value); }
        }

        private ICommand _openCourseSelectionCommand;
        public ICommand OpenCourseSelectionCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same instance.
                return _openCourseSelectionCommand ?? (_openCourseSelectionCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), () => NavigateAsync("CourseSelectionPage")));
            }
        }

        private ICommand _onItemTappedCommand;
        public ICommand OnItemTappedCommand
        {
            get
            {
                return _onItemTappedCommand
                       ?? (_onItemTappedCommand = new BusinessAwareDelegateCommand<LearnPathNode>(this, GetCommandName(), async pathNodeData =>
                       {
                           // Taps on nodes that are not lessons do nothing.
                           if (!pathNodeData.IsLesson)
                           {
                               return;
                           }
                           // Premium content for a non-premium user routes to the subscription
                           // page instead of the lesson.
                           if (pathNodeData.IsPremium && !_isUserPremium)
                           {
                               await NavigateAsync("SubscriptionPage");
                               return;
                           }

                           var lessonNavParam = new LessonDetailPageNavParam
                           {
                               LessonId = pathNodeData.Id,
                               MaxDifficulty = _maxDifficulty,
                               CurrentInstrumentId = CurrentInstrument.Id,
                           };

                           // Exams and lessons share one navigation parameter key and payload;
                           // only the target page differs.
                           string targetPageName = pathNodeData.IsExam ? "ExamDetailPage" : "LessonDetailPage";
                           await NavigateAsync(targetPageName, new NavigationParameters { { "LessonDetailPageNavParamKey", lessonNavParam } });
                       }));
            }
        }

        public CampaignPathViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager
            , IWebRequestManager webRequestManager
            , ICurrentInstrumentHelper currentInstrumentHelper
            , IMaxDifficultyFetcher maxDifficultyFetcher
            , ILearnPathProgressFetcher learnPathProgressFetcher
            , ISubscriptionsStateManager subscriptionsStateManager
            , IMobileStorageFactory mobileStorageFactory
            , ICourseSelectionManager courseSelectionManager
            , IEventAggregator eventAggregator
            )
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, currentInstrumentHelper)
        {
            _webRequestManager = webRequestManager;
            _maxDifficultyFetcher = maxDifficultyFetcher;
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _subscriptionsStateManager = subscriptionsStateManager;
            _courseSelectionManager = courseSelectionManager;

            // A course change refetches everything; the event payload is unused because
            // ProvideDataAsync asks the course selection manager for the selected course itself.
            eventAggregator.GetEvent<CourseSelectionChangedEvent>().Subscribe(async selectedCourse => await ProvideDataAsync());
            eventAggregator.GetEvent<SubscriptionStateChangedEvent>().Subscribe(isUserPremium =>
            {
                // An event carrying the premium state already held is ignored, so only a real
                // change triggers a reload.
                bool subscriptionStateIsAlreadySet = isUserPremium == _isUserPremium;
                if (subscriptionStateIsAlreadySet)
                {
                    return;
                }

                _isUserPremium = isUserPremium;
                // The reload is started without awaiting; its errors are handled inside
                // ProvideDataAsync.
                ProvideDataAsync();
            });
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Runs on each navigation to this page; only a return carrying a lesson id changes
            // anything.
            await UpdateLessonProgressAsync(parameters);
        }

        protected override Task InternalInitializeAsync(INavigationParameters parameters)
        {
            // Initialization and tab activation both call LoadDataAsync; the _dataLoaded guard
            // lets only the first call do the work.
            return LoadDataAsync();
        }

        protected override async void OnTabViewActivated()
        {
            base.OnTabViewActivated();
            await LoadDataAsync();
        }

        private bool _dataLoaded;

        private async Task LoadDataAsync()
        {
            if (_dataLoaded)
            {
                return;
            }

            // Set before the awaits, so a call that arrives while the first load is still running
            // returns at once instead of loading twice.
            _dataLoaded = true;

            _isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);

            await ProvideDataAsync();
        }

        private async Task ProvideDataAsync()
        {
            try
            {
                NotifyBusyStart(true);

                // The steps run in order because the course's Marker selects which path and
                // progress are fetched below.
                ActiveCourse = await _courseSelectionManager.GetSelectedCourseAsync();
                IsCourseSelectionSupported = await _courseSelectionManager.IsCourseSelectionSupportedAsync();

                await SetMaxDifficultyAsync();

                await ProvideCampaignPathAsync(ActiveCourse?.Marker);

                // Hands the collected grid, progress and premium flag to whoever assigned
                // ProvideDataCommand.
                ProvideDataCommand.Execute(new ProvideDataCommandParameter
                {
                    PathGrid = _pathGrid,
                    IsUserPrime = _isUserPremium,
                    LessonProgressInfos = _lessonsProgress,
                    IsBusinessAware = this
                });
            }
            catch (Exception e)
            {
                // Clearing the flag lets the next LoadDataAsync call, for example on tab
                // reactivation, retry the whole load.
                _dataLoaded = false;
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"ViewModel {nameof(CampaignPathViewModel)}", e);
            }
            finally
            {
                // The busy state ends on both success and failure.
                NotifyBusyEnd();
            }
        }

        private async Task UpdateLessonProgressAsync(INavigationParameters parameters)
        {
            Guid? updatedLessonId;
            // A missing key or a null id means there is no updated lesson to refresh, so nothing
            // happens.
            bool updatedLessonIdIsValid = parameters.TryGetValue("LessonDetailPageGoBackNavParamKey", out updatedLessonId) && updatedLessonId != null;
            if (!updatedLessonIdIsValid)
            {
                return;
            }

            // Fetches progress for only the returned lesson rather than reloading the whole path.
            LessonProgressInfo lessonsProgress = await _learnPathProgressFetcher.GetLessonProgressForAsync(this, updatedLessonId.Value);
            UpdateLessonProgressCommand.Execute(new UpdateLessonProgressCommandParameter
            {
                IsUserPrime = _isUserPremium,
                LessonProgressInfo = lessonsProgress,
            });
        }

        private IList<IList<LearnPathNode>> _pathGrid;
        private bool _isUserPremium;
        private IList<LessonProgressInfo> _lessonsProgress;

        private async Task ProvideCampaignPathAsync(string campaignPathMarker)
        {
            // Both requests start before either is awaited, so they run concurrently; awaiting the
            // grid first does not delay the progress request already in flight.
            var getRootCampaignEntryCachedTask = GetRootCampaignEntryCachedAsync(campaignPathMarker);
            var getProgressForAllLessonsTask = _learnPathProgressFetcher.GetProgressForAllLessonsCachedAsync(this, CurrentInstrument.InstrumentGroupId, campaignPathMarker);

            _pathGrid = await getRootCampaignEntryCachedTask;
            _lessonsProgress = await getProgressForAllLessonsTask;
        }

        private async Task SetMaxDifficultyAsync()
        {
            _maxDifficulty = await _maxDifficultyFetcher.GetMaxDifficultyAsync(this);
        }

        private async Task<IList<IList<LearnPathNode>>> GetRootCampaignEntryCachedAsync(string campaignPathMarker)
        {
            // The cache key includes the view model name, the method name and the marker, so each
            // course marker gets its own entry; failures show the generic localized error through
            // the default handlers.
            var pathGrid = await _webRequestManager
                .FetchCached(this, (client, cancellationToken) => client.GetMyLearnPathNodesAsync(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, campaignPathMarker, cancellationToken), $"{nameof(CampaignPathViewModel)}", nameof(GetRootCampaignEntryCachedAsync), campaignPathMarker)
                .WithDefaultFailureHandlers(this, errorMessageResxKey: "ApplicationAnUnexpectedErrorOccuredMessage", errorMessageInternal: "Something went wrong getting campaign path")
                .FetchAndGetAsync();
            // A null result stays null; otherwise the rows are returned as a list.
            return pathGrid?.ToList();
        }
    }
}
