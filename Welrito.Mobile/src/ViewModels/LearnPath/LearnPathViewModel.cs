/*
 * Backs a tab that shows a learning path as a vertical chain of lesson entries for the current
 * instrument. ProvideDataAsync loads the path data and builds one entry from the second cell of
 * each usable grid row, each linked to the entry before it. It then applies stored progress,
 * appends a footer entry and marks one lesson as current. The view hands in the build, scroll,
 * visibility and animation commands through settable properties, and each is invoked only when it
 * has been set. Course-selection changes, premium-state changes, orientation changes and a return
 * carrying a lesson id trigger a reload, a rebuild or a progress update with animation. Event
 * subscriptions made during initialization are kept on a stack and disposed when the page is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader;
using Welrito.Mobile.ViewModels._Helper.CourseSelectionManager;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class LearnPathViewModel : TabViewModel
    {
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly ILearnPathDataLoader _learnPathDataLoader;
        private readonly IDeviceOrientationService _deviceOrientationService;
        private readonly ICourseSelectionManager _courseSelectionManager;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        /// <summary>
        /// Holds the tokens from the subscriptions made in TabInternalInitializeAsync so that
        /// SafeDestroyAsync can pop and dispose each one.
        /// </summary>
        private readonly Stack<SubscriptionToken> _subscriptionTokens = new();
        public const string LessonToBeUnlockedParamKey = "LessonToBeUnlockedParamKey";

        public LearnPathViewModel(INavigationService navigationService,
                                  IPageDialogService pageDialogService,
                                  IDeviceService deviceService,
                                  IBehaviorTracker behaviorTracker,
                                  IAuthManager authManager,
                                  ICurrentInstrumentHelper currentInstrumentHelper,
                                  ILearnPathProgressFetcher learnPathProgressFetcher,
                                  IMobileStorageFactory mobileStorageFactory,
                                  IPubSubEventManager pubSubEventManager,
                                  ILearnPathDataLoader learnPathDataLoader,
                                  IMainThreadService mainThreadService,
                                  IDeviceOrientationService deviceOrientationService,
                                  ICourseSelectionManager courseSelectionManager,
                                  ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
                                  IEnvironmentProvider environmentProvider)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                currentInstrumentHelper,
                mainThreadService,
                LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _pubSubEventManager = pubSubEventManager;
            _learnPathDataLoader = learnPathDataLoader;
            _deviceOrientationService = deviceOrientationService;
            _courseSelectionManager = courseSelectionManager;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        /// <summary>
        /// Stays true until the first BuildViewAsync finishes. While it is true, load errors are
        /// only logged, scrolling is not animated and the current-lesson animation is allowed to
        /// play.
        /// </summary>
        private bool _isFirstLoad = true;
        /// <summary>
        /// Cached premium state, passed to every entry. Incoming SubscriptionStateChangedEvent
        /// values are compared with it so that an unchanged state does not cause a reload.
        /// </summary>
        private bool _isUserPremium;
        /// <summary>
        /// Set to true when ProvideDataAsync throws and to false after a full load. Early returns
        /// for a missing instrument or a missing grid leave it unchanged.
        /// </summary>
        private bool _isError;
        public override bool IsError => _isError;

        private bool _showNextCourseHint;
        public bool ShowNextCourseHint
        {
            get => _showNextCourseHint;
            set => SetProperty(ref _showNextCourseHint, value);
        }

        private CourseModel _activeCourse;
        public CourseModel ActiveCourse
        {
            get => _activeCourse;
            set
            {
                SetProperty(ref _activeCourse, value);
                // ActiveCourseTitle is computed from ActiveCourse, so this notification is raised
                // on every set, even when SetProperty saw no change.
                RaisePropertyChanged(nameof(ActiveCourseTitle));
            }
        }

        private bool _isCourseSelectionSupported;
        public bool IsCourseSelectionSupported
        {
            get => _isCourseSelectionSupported;
            set
            {
                // SetProperty returns true only on a real change, so the title is re-notified only
                // then.
                if (SetProperty(ref _isCourseSelectionSupported, value))
                {
                    RaisePropertyChanged(nameof(ActiveCourseTitle));
                }
            }
        }

        private IReadOnlyList<LearnPathEntryViewModel> _learnPaths;

        public IReadOnlyList<LearnPathEntryViewModel> LearnPaths
        {
            get => _learnPaths;
            private set => SetProperty(ref _learnPaths, value);
        }

        private bool _isGestureEnabled = true;
        public bool IsGestureEnabled
        {
            get => _isGestureEnabled;
            private set => SetProperty(ref _isGestureEnabled, value);
        }

        /// <summary>
        /// Returns empty when course selection is unsupported. Otherwise it returns the localized
        /// legacy title when no course is active, the headline alone when the course has no level
        /// number, or, for level 2 with headline "Basics", the localized level label followed by "2
        /// - Basics".
        /// </summary>
        public string ActiveCourseTitle =>
            IsCourseSelectionSupported
                ? ActiveCourse == null
                    ? ResxHelper.Localize("LearnPathLegacyCourseTitle")
                    : ActiveCourse?.LevelNumber == null
                        ? ActiveCourse?.Headline
                        : $"{ResxHelper.Localize("CourseSelectionPageLevelLabel")} {ActiveCourse?.LevelNumber} - {ActiveCourse?.Headline}"
                : string.Empty;

        private ICommand _openCourseSelectionCommand;
        /// <summary>
        /// Created on first access and cached in the backing field.
        /// </summary>
        public ICommand OpenCourseSelectionCommand => _openCourseSelectionCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(),
            () => NavigateAsync("CourseSelectionPage"));

        private ICommand _refreshDataCommand;
        public ICommand RefreshDataCommand => _refreshDataCommand ??= new TrackableDelegateCommand(this, GetCommandName(), RefreshDataAsync);

        private AsyncCommand<ScrollToCommandParameter> _scrollToCommand;
        /// <summary>
        /// Set from the view side; stays null until then, so every use below checks for null first.
        /// </summary>
        public AsyncCommand<ScrollToCommandParameter> ScrollToCommand
        {
            get => _scrollToCommand;
            set => SetProperty(ref _scrollToCommand, value);
        }

        private AsyncCommand _learnPathUpdateVisibilityCommand;
        public AsyncCommand LearnPathUpdateVisibilityCommand
        {
            get => _learnPathUpdateVisibilityCommand;
            set => SetProperty(ref _learnPathUpdateVisibilityCommand, value);
        }

        private AsyncCommand<BuildViewCommandParameter> _buildViewCommand;

        public AsyncCommand<BuildViewCommandParameter> BuildViewCommand
        {
            get => _buildViewCommand;
            set => SetProperty(ref _buildViewCommand, value);
        }

        /// <summary>
        /// Runs on every navigation to this page, including returns from other pages. Because the
        /// method is async void, the navigation caller does not wait for the progress update.
        /// </summary>
        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            await UpdateLessonProgressAsync(parameters).ConfigureAwait(false);
        }

        protected override async Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            // Data is loaded before subscribing. Both subscriptions lead to RefreshDataAsync,
            // which reloads the data and then rebuilds the view.
            await ProvideDataAsync().ConfigureAwait(false);
            
            _subscriptionTokens.Push(_pubSubEventManager.SubscribeTo<CourseSelectionChangedEvent, CourseModel>(async _ =>
            {
                await RefreshDataAsync().ConfigureAwait(false);
            }));
            _subscriptionTokens.Push(_pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(async isUserPremium =>
            {
                // For example, a true payload while _isUserPremium is already true returns without
                // reloading.
                if (isUserPremium == _isUserPremium)
                {
                    return;
                }

                _isUserPremium = isUserPremium;
                await RefreshDataAsync().ConfigureAwait(false);
            }));
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps repeated OnAppearing calls from attaching the handler
            // more than once.
            _deviceOrientationService.OrientationChanged -= OnDeviceOrientationChanged;
            _deviceOrientationService.OrientationChanged += OnDeviceOrientationChanged;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _deviceOrientationService.OrientationChanged -= OnDeviceOrientationChanged;
        }

        protected override Task SafeDestroyAsync()
        {
            // Pops until the stack is empty, disposing the subscriptions in the reverse of the
            // order they were made.
            while (_subscriptionTokens.TryPop(out var subscriptionToken))
            {
                subscriptionToken.QuietDispose();
            }

            // Removing a handler that is not attached does nothing, so this is harmless when
            // OnDisappearing has already detached it.
            _deviceOrientationService.OrientationChanged -= OnDeviceOrientationChanged;
            return base.SafeDestroyAsync();
        }

        private async void OnDeviceOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            await BuildViewAsync(e.Orientation).ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds the view for an orientation and scrolls to the current entry. On the first
        /// build it also plays that entry's animation, and in every case it then refreshes
        /// visibility.
        /// </summary>
        private async Task BuildViewAsync(DisplayOrientation displayOrientation)
        {
            try
            {
                if (BuildViewCommand == null)
                {
                    // Returning here still runs the finally block, which clears _isFirstLoad and
                    // updates visibility.
                    return;
                }

                await BuildViewCommand.ExecuteAsync(new BuildViewCommandParameter(displayOrientation, 1d)).ConfigureAwait(false);

                var currentLearnPath = LearnPaths?.FirstOrDefault(x => x.IsCurrent);
                if (currentLearnPath == null)
                {
                    return;
                }

                if (ScrollToCommand != null)
                {
                    // The footer is counted here. One lesson plus the footer gives 2 entries, so
                    // the view scrolls; a path with no lessons holds only the footer, which
                    // SetCurrentActiveLesson marks as current, so the view does not scroll.
                    if (LearnPaths?.Count > 1)
                    {
                        // The second argument is !_isFirstLoad, so the first build scrolls without
                        // animation and later builds scroll with it.
                        await ScrollToCommand.ExecuteAsync(new ScrollToCommandParameter(currentLearnPath, !_isFirstLoad)).ConfigureAwait(false);
                    }
                }

                if (currentLearnPath.CurrentLearnPathAnimationCommand != null && _isFirstLoad)
                {
                    await currentLearnPath.CurrentLearnPathAnimationCommand.ExecuteAsync().ConfigureAwait(false);
                }
            }
            finally
            {
                // Cleared even after an early return or an exception, so later load errors are
                // shown to the user and later scrolls are animated.
                _isFirstLoad = false;
                if (LearnPathUpdateVisibilityCommand != null)
                {
                    await LearnPathUpdateVisibilityCommand.ExecuteAsync().ConfigureAwait(false);
                }
            }
        }

        private async Task ProvideDataAsync()
        {
            // With no instrument nothing is loaded, the busy indicator is not shown and the
            // previous entries stay in place.
            if (CurrentInstrument == null)
            {
                return;
            }

            try
            {
                // Paired with NotifyBusyEnd in the finally block, which also runs on the early
                // return for a missing grid.
                NotifyBusyStart(true);

                var learnPathData = await _learnPathDataLoader.GetCampaignPathDataAsync(this, CurrentInstrument, false).ConfigureAwait(false);
                _isUserPremium = learnPathData.IsUserPremium;
                ActiveCourse = learnPathData.ActiveCourse;
                IsCourseSelectionSupported = learnPathData.IsCourseSelectionSupported;

                // A missing grid still updates the course fields above, but LearnPaths and
                // ShowNextCourseHint keep their previous values.
                if (learnPathData.PathGrid == null)
                {
                    return;
                }

                var navigationItems = new List<LearnPathEntryViewModel>();

                // Ids count up from 1 over the rows that produce an entry. Rows whose second cells
                // are A, empty and B give A id 1 and B id 2, with A as B's parent. Only the entry
                // with id 1 gets true as the fifth constructor argument.
                var currentLessonId = 1;
                LearnPathEntryViewModel parentLearnPathEntryViewModel = null;
                foreach (var pathGridLine in learnPathData.PathGrid)
                {
                    // Only the second cell of each row is used. Rows with fewer than two cells, or
                    // with an empty second cell, add no entry and use no id.
                    if (pathGridLine.Count >= 2 && !pathGridLine[1].IsEmpty)
                    {
                        var learnPath = new LearnPathEntryViewModel(pathGridLine[1], currentLessonId, parentLearnPathEntryViewModel, _isUserPremium,
                                                                    currentLessonId == 1, false);
                        navigationItems.Add(learnPath);
                        parentLearnPathEntryViewModel = learnPath;
                        currentLessonId++;
                    }
                }

                if (learnPathData.LessonProgress != null)
                {
                    foreach (var lessonProgressInfo in learnPathData.LessonProgress)
                    {
                        // Passes withAnimation false, so entries that are already complete get
                        // their stars and percentage without a completion animation. Progress
                        // whose lesson id matches no entry is ignored.
                        UpdateCurrentLessonProgressAsync(lessonProgressInfo, navigationItems, false);
                    }
                }

                if (_courseSelectionManager.IsCourseSelectionSupported())
                {
                    // Courses without a level count as -1. With an active level of 2 and a highest
                    // level of 3 the hint is shown; with no active course, or an active course
                    // without a level, the lifted comparison is false.
                    var maxLevelNumber = _courseSelectionManager.GetAvailableCourses().Max(c => c.LevelNumber ?? -1);
                    ShowNextCourseHint = ActiveCourse?.LevelNumber < maxLevelNumber;
                }
                else
                {
                    ShowNextCourseHint = false;
                }
                // The footer is added after every lesson, takes the next unused id, has the last
                // lesson as its parent and carries the hint flag. Its node is built from false
                // flags, an empty Guid, 0 and an empty string.
                navigationItems.Add(new LearnPathEntryViewModel(new LearnPathNode(false, false, false, false, Guid.Empty, 0, false, false, string.Empty), currentLessonId, parentLearnPathEntryViewModel,
                                                                _isUserPremium, false, true)
                {
                    IsFooter = true,
                    ShowNextCourseHint = ShowNextCourseHint
                });

                // Assigned before SetCurrentActiveLesson because that method reads LearnPaths.
                LearnPaths = navigationItems;
                SetCurrentActiveLesson();
                _isError = false;
            }
            catch (Exception ex)
            {
                _isError = true;
                ShowNextCourseHint = false;
                const string errorMessageForLogging = "ViewModel LearnPathViewModel";
                // A failure during the first load is only logged; later failures also show the
                // user a localized message through HandleError.
                if (_isFirstLoad)
                {
                    Logger.Error(ex, errorMessageForLogging);
                }
                else
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), errorMessageForLogging, ex);
                }
            }
            finally
            {
                NotifyBusyEnd();
            }
        }

        private async Task UpdateLessonProgressAsync(INavigationParameters parameters)
        {
            // When there is no lesson id, or nothing has been loaded yet, only visibility is
            // refreshed.
            if (!parameters.TryGetValue("LessonDetailPageGoBackNavParamKey", out Guid? lessonIdToBeUnlocked) || lessonIdToBeUnlocked == null ||
                LearnPaths == null)
            {
                if (LearnPathUpdateVisibilityCommand != null)
                {
                    await LearnPathUpdateVisibilityCommand.ExecuteAsync().ConfigureAwait(false);
                }

                return;
            }

            try
            {
                // Gestures are turned off while progress is fetched and animations play, and
                // turned back on in finally even after an error.
                IsGestureEnabled = false;

                var lessonsProgress = await _learnPathProgressFetcher.GetLessonProgressForAsync(this, lessonIdToBeUnlocked.Value).ConfigureAwait(false);
                if (LearnPathUpdateVisibilityCommand != null)
                {
                    await LearnPathUpdateVisibilityCommand.ExecuteAsync().ConfigureAwait(false);
                }

                // Captured before the update so the code can detect that the current lesson moved
                // and play its transition.
                var previousCurrentActive = LearnPaths.FirstOrDefault(x => x.IsCurrent);

                // With withAnimation true, a lesson that has just reached full progress plays its
                // completion animation first.
                await UpdateCurrentLessonProgressAsync(lessonsProgress, LearnPaths, true).ConfigureAwait(false);
                SetCurrentActiveLesson();

                var currentActive = LearnPaths.FirstOrDefault(x => x.IsCurrent);
                if (ScrollToCommand != null)
                {
                    if (currentActive != null && currentActive != previousCurrentActive)
                    {
                        await ScrollToCommand.ExecuteAsync(new ScrollToCommandParameter(currentActive, true)).ConfigureAwait(false);
                    }
                }

                if (currentActive != null)
                {
                    // Only when the current lesson changed is the previous entry's view state
                    // rechecked, and only then is the new current entry animated.
                    if (previousCurrentActive != currentActive && currentActive.CurrentLearnPathAnimationCommand != null)
                    {
                        if (previousCurrentActive?.CheckViewStateCommand != null)
                        {
                            await previousCurrentActive.CheckViewStateCommand.ExecuteAsync(previousCurrentActive).ConfigureAwait(false);
                        }

                        await currentActive.CurrentLearnPathAnimationCommand.ExecuteAsync().ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Unexpected error in LearnPathViewModel UpdateLessonProgressAsync");
            }
            finally
            {
                IsGestureEnabled = true;
            }
        }

        private async Task UpdateCurrentLessonProgressAsync(LessonProgressInfo lessonProgressInfo, IReadOnlyList<LearnPathEntryViewModel> learnPaths,
                                                            bool withAnimation)
        {
            if (lessonProgressInfo == null)
            {
                return;
            }

            // Matches the entry by Id. When no entry matches, nothing is updated.
            var currentLesson = learnPaths?.SingleOrDefault(x => x.Id == lessonProgressInfo.LessonId);
            if (currentLesson == null)
            {
                return;
            }

            // The animation plays only when the entry was not yet complete, the progress is at
            // least 1.0, the command is set and animation was requested. It runs before the new
            // stars and percentage are written to the entry.
            if (!currentLesson.IsCompleted && lessonProgressInfo.ProgressPercentage >= 1d && currentLesson.CompletedLearnPathAnimationCommand != null &&
                withAnimation)
            {
                await currentLesson.CompletedLearnPathAnimationCommand.ExecuteAsync(new LearnPathAnimationCommandParameter(lessonProgressInfo.NumberOfStars))
                    .ConfigureAwait(false);
            }

            currentLesson.NumberOfStars = lessonProgressInfo.NumberOfStars;
            currentLesson.Percentage = lessonProgressInfo.ProgressPercentage;

            // Called after the new values are stored so the view state reflects them.
            if (currentLesson.CheckViewStateCommand != null)
            {
                await currentLesson.CheckViewStateCommand.ExecuteAsync(currentLesson).ConfigureAwait(false);
            }
        }

        private void SetCurrentActiveLesson()
        {
            if (LearnPaths == null || !LearnPaths.Any())
            {
                return;
            }

            /* get last completed lesson and set next not completed lesson to be the current */
            var lastLessonCompleted = LearnPaths.LastOrDefault(x => x.IsCompleted);
            if (lastLessonCompleted == null)
            {
                // When no entry is completed, the first entry is marked current; other entries'
                // flags are left as they are.
                LearnPaths.First().IsCurrent = true;
                return;
            }

            // The entry whose ParentId is the last completed entry's Id is the next to unlock. If
            // it is already current, nothing changes.
            var nextUnlockedLearnPath = LearnPaths.SingleOrDefault(x => x.ParentId == lastLessonCompleted.Id);
            if (nextUnlockedLearnPath?.IsCurrent == true)
            {
                return;
            }

            var found = false;
            // Clears IsCurrent on every entry up to one past the next entry, then stops. With
            // entries 1 to 5 and entry 3 next, entries 1 to 4 are cleared and entry 5 is left
            // alone. When no next entry exists, every flag is cleared and no entry ends up
            // current.
            foreach (var item in LearnPaths)
            {
                item.IsCurrent = false;
                if (found)
                {
                    break;
                }

                if (item == nextUnlockedLearnPath)
                {
                    found = true;
                }
            }

            if (nextUnlockedLearnPath == null)
            {
                return;
            }

            nextUnlockedLearnPath.IsCurrent = true;
        }

        private async Task NavigateToLessonDetailAsync(LearnPathEntryViewModel learnPathEntryViewModel)
        {
            // The data loader chooses the target page and its parameters from the entry's node and
            // the current instrument id.
            var (navigationPage, navigationParameters)
                = _learnPathDataLoader.GetNavigationInformationToOpenLesson(learnPathEntryViewModel.LearnPathNode, CurrentInstrument.Id);
            await NavigateAsync(navigationPage, navigationParameters).ConfigureAwait(false);
        }

        private async Task RefreshDataAsync()
        {
            await ProvideDataAsync().ConfigureAwait(false);
            // Rebuilds the view for the current orientation so that it matches the newly loaded
            // entries.
            await BuildViewAsync(_deviceOrientationService.CurrentOrientation).ConfigureAwait(false);
        }

        private ICommand _onItemTappedCommand;

        public ICommand OnItemTappedCommand => _onItemTappedCommand ??=
            new BusinessAwareDelegateCommand<LearnPathEntryViewModel>(this, GetCommandName(), async learnPathModel =>
            {
                // A premium lesson tapped by a user without premium records the Lesson referrer
                // and opens the subscription page instead of the lesson.
                if (learnPathModel.LearnPathNode.IsPremium && !_isUserPremium)
                {
                    _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.Lesson);
                    await NavigateAsync("SimpleSubscriptionPage");
                    return;
                }

                await NavigateToLessonDetailAsync(learnPathModel);
            });
    }
}
