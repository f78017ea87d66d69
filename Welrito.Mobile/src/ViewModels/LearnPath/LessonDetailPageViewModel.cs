/*
 * Backs a lesson detail page: it works out the user's premium state and whether to show online
 * tutor info, loads the lesson, merges stored progress into its entries and exposes them as entry
 * view models. When the page is shown again after an entry finishes, it marks that entry done and
 * moves the current marker to the next pending entry. It plays the scroll and animation commands
 * that the view assigns, then opens that entry or navigates onward. The ids, LessonEntries,
 * _isFirstPageLoad and IsRunningAnimation are shared between these steps. InitializeAsync must set
 * the ids before LoadDataAsync can do anything. _isFirstPageLoad is cleared only by the first
 * OnNavigatedTo, and while it is true the loaded results decide which entry is current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader;
using Welrito.Mobile.Views.Contacts;
using Welrito.Mobile.Views.LearnPath;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Device = Xamarin.Forms.Device;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class LessonDetailPageViewModel : PrismViewModelBase, IInitializeAsync, INavigatedAware, IFreeTrialCancellationOfferAware
    {
        // Keys for navigation-parameters
        public const string LessonDetailPageGoBackNavParamKey = nameof(LessonDetailPageGoBackNavParamKey);
        /// <summary>
        /// Read by InitializeAsync; without it the page logs a fatal error and leaves LessonEntries
        /// null.
        /// </summary>
        public const string LessonDetailPageNavParamKey = nameof(LessonDetailPageNavParamKey);
        /// <summary>
        /// Read by every OnNavigatedTo after the first, to learn which entry just finished and how.
        /// </summary>
        public const string CurrentCompletedLessonEntryNavParamKey = nameof(CurrentCompletedLessonEntryNavParamKey);
        /// <summary>
        /// Only the key's presence matters, never its value; it makes the next entry's tap command
        /// run awaited instead of fire-and-forget.
        /// </summary>
        public const string LessonEntryGoBackNavParamKey = nameof(LessonEntryGoBackNavParamKey);

        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IDeviceService _deviceService;
        private readonly IBehaviorTracker _behaviorTracker;
        private readonly IAuthManager _authManager;
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
        private readonly ILearnPathDataLoader _learnPathDataLoader;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        private readonly IEntryNavigator _entryNavigator;

        /// <summary>
        /// Guid.Empty in either id means not yet set, and LoadDataAsync then returns without
        /// loading.
        /// </summary>
        private Guid _lessonId;
        private Guid _currentInstrumentId;
        /// <summary>
        /// Kept so SafeDestroyAsync can end the premium-state subscription made in InitializeAsync.
        /// </summary>
        private SubscriptionToken _subscriptionToken;

        /// <summary>
        /// Stays true through the initial load so SetOrUpdateLessonEntriesResultsAsync picks the
        /// current entry; HandleFirstPageLoad clears it, so later loads leave the current markers
        /// as they are.
        /// </summary>
        private bool _isFirstPageLoad = true;
        private bool _isCurrentUserPremium;

        public LessonDetailPageViewModel(
            INavigationService navigationService, 
            IPageDialogService pageDialogService, 
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ILearnPathProgressFetcher learnPathProgressFetcher,
            IMobileStorageFactory mobileStorageFactory,
            ILearnPathDataLoader learnPathDataLoader,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMainThreadService mainThreadService,
            ISubscriptionsStateManager subscriptionsStateManager,
            IPubSubEventManager pubSubEventManager,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEntryNavigator entryNavigator,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _deviceService = deviceService;
            _behaviorTracker = behaviorTracker;
            _authManager = authManager;
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _learnPathDataLoader = learnPathDataLoader;
            _currentInstrumentHelper = currentInstrumentHelper;
            _subscriptionsStateManager = subscriptionsStateManager;
            _pubSubEventManager = pubSubEventManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            _entryNavigator = entryNavigator;
        }

        private bool IsCurrentUserPremium
        {
            get => _isCurrentUserPremium;
            set
            {
                // SetProperty returns false for an unchanged value, so the badge notification
                // fires only on a real change.
                if (SetProperty(ref _isCurrentUserPremium, value))
                {
                    RaisePropertyChanged(nameof(ShowContactTeacherPremiumBadge));
                }
            }
        }

        public bool ShowContactTeacherPremiumBadge => !IsCurrentUserPremium;

        /// <summary>
        /// Returns null when the result or its entry model is missing; otherwise it packs the entry
        /// id, highscore and optional accomplishment into the parameter that OnNavigatedTo later
        /// reads.
        /// </summary>
        public static CurrentCompletedLessonEntryNavParam ConvertModelToCompletedLessonEntryParameters(ResultModel resultModel)
        {
            if (resultModel?.ActivitiesEntryBaseModel == null)
            {
                return null;
            }

            var activitiesEntryBaseModel = resultModel.ActivitiesEntryBaseModel;

            var navParameters = new CurrentCompletedLessonEntryNavParam(new ExerciseIdWithClientAccomplishment(activitiesEntryBaseModel.Id, activitiesEntryBaseModel.Highscore)
            {
                Accomplishment = activitiesEntryBaseModel.Accomplishment?.Accomplishment
            });
            return navParameters;
        }

        /// <summary>
        /// Compared against the lowercased two-letter ISO language of the UI culture or the current
        /// culture.
        /// </summary>
        private static readonly string[] AvailableLanguagesForLessonBooking = {
            "de"
        };

        /// <summary>
        /// Compared against the lowercased instrument group internal name of the cached current
        /// instrument.
        /// </summary>
        private static readonly string[] AvailableInstrumentGroupsForLessonBooking = {
            "trumpet"
        };

        private bool _isShowingOnlineTutorInfo;

        public ObservableCollection<LessonEntryViewModel> LessonEntries
        {
            get => _lessonEntries;
            set => SetProperty(ref _lessonEntries, value);
        }

        public bool IsShowingOnlineTutorInfo
        {
            get => _isShowingOnlineTutorInfo;
            private set => SetProperty(ref _isShowingOnlineTutorInfo, value);
        }

        /// <summary>
        /// Only hides the info for this page instance; the flag is not stored, so a new page works
        /// it out again in InitializeAsync.
        /// </summary>
        public ICommand CloseOnlineTutorInfo => _closeOnlineTutorInfo ?? (_closeOnlineTutorInfo =
            new BusinessAwareDelegateCommand(this, GetCommandName(nameof(CloseOnlineTutorInfo)), () =>
            {
                IsShowingOnlineTutorInfo = false;
            }));

        public ICommand OpenOnlineTutorInfo => _openOnlineTutorInfo ?? (_openOnlineTutorInfo =
            new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OpenOnlineTutorInfo)), () => NavigateAsync(OnlineTutorInfoPage.CreateTypeName())));

        private string _lessonInternalName = "";
        private AsyncCommand<ScrollToCommandParameter> _scrollToCommand;
        private AsyncCommand _lessonEntriesUpdateVisibilityCommand;
        private ObservableCollection<LessonEntryViewModel> _lessonEntries;
        private ICommand _closeOnlineTutorInfo;
        private ICommand _openOnlineTutorInfo;

        /// <summary>
        /// Assigned from the view; every use checks for null because some pages never set it.
        /// </summary>
        public AsyncCommand<ScrollToCommandParameter> ScrollToCommand
        {
            get => _scrollToCommand;
            set => SetProperty(ref _scrollToCommand, value);
        }

        /// <summary>
        /// Also assigned from the view, and run once by HandleFirstPageLoad when it is set.
        /// </summary>
        public AsyncCommand LessonEntriesUpdateVisibilityCommand
        {
            get => _lessonEntriesUpdateVisibilityCommand;
            set => SetProperty(ref _lessonEntriesUpdateVisibilityCommand, value);
        }

        private bool _isRunningAnimation;

        /// <summary>
        /// True while OnNavigatedTo is running, including its trailing navigations;
        /// DefaultGoBackAsync ignores back requests during that time.
        /// </summary>
        public bool IsRunningAnimation
        {
            get => _isRunningAnimation;
            private set => SetProperty(ref _isRunningAnimation, value);
        }

        private ICommand _refreshDataCommand;

        /// <summary>
        /// Reloads through LoadDataAsync and replaces LessonEntries; after the first navigation it
        /// does not reset which entry is current.
        /// </summary>
        public ICommand RefreshDataCommand => _refreshDataCommand ?? (_refreshDataCommand =
            new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RefreshDataCommand)), LoadDataAsync));

        /// <summary>
        /// Called with the navigation parameters before the lesson is shown; errors are shown
        /// through HandleError rather than thrown.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                // Read before loading because GetLessonEntryModels takes the premium flag when
                // building the entries.
                IsCurrentUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);

                SetVisibilityOfShowOnlineTutorInfo();

                // Both ids come from this one parameter; if it is missing nothing is loaded and
                // only a fatal log entry is written.
                if (parameters.TryGetValue(LessonDetailPageNavParamKey, out LessonDetailPageNavParam lessonNavParameters))
                {
                    _lessonId = lessonNavParameters.LessonId;
                    _currentInstrumentId = lessonNavParameters.CurrentInstrumentId;

                    await LoadDataAsync().ConfigureAwait(false);
                }
                else
                {
                    Logger.Fatal(
                        new LessonDetailNavigationParametersInvalidException(
                            $"{nameof(LessonDetailPageViewModel)} was instantiated without required navigation parameters"),
                            $"{nameof(LessonDetailPageViewModel)} was instantiated without required navigation parameters");
                }

            }
            catch (Exception ex)
            {
                HandleError(
                    ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something unexpected happened handling InitializeAsync",
                    ex);
            }

            // Placed after the try block so the subscription is made even when loading failed; it
            // only updates the badge and does not rebuild entries that were built with the old
            // premium flag.
            _subscriptionToken = _pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(isUserPremium =>
            {
                IsCurrentUserPremium = isUserPremium;
            });
        }

        private void SetVisibilityOfShowOnlineTutorInfo()
        {
            // A null instrument or group name gives Contains(null), which is false, so the info
            // stays hidden.
            var instrument = _currentInstrumentHelper.GetCurrentCachedInstrument();
            var isIntrumentAvailableForBooking =
                AvailableInstrumentGroupsForLessonBooking.Contains(instrument?.InstrumentGroupInternalName?.ToLowerInvariant());
            // A null configuration or an unset flag counts as booking not supported.
            var isLessonBookingEnabled = App.Configuration?.LessonBookingSupported == true;
            // Either culture is enough: with a UI culture of en-US and a current culture of de-AT,
            // "de" matches through the second check.
            var isLessonBookingEnabledWithLanguage = AvailableLanguagesForLessonBooking.Contains(
                CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant()) || AvailableLanguagesForLessonBooking.Contains(
                CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant());
            // Shown only when the instrument group, the configuration flag and the language all
            // allow it.
            IsShowingOnlineTutorInfo = isIntrumentAvailableForBooking && isLessonBookingEnabled && isLessonBookingEnabledWithLanguage;
        }

        private async Task LoadDataAsync()
        {
            if (_lessonId == Guid.Empty || _currentInstrumentId == Guid.Empty)
                return;

            var lesson = await _learnPathDataLoader.
                GetLessonAsync(this, _lessonId);
            // Kept for the navigation parameters of the all-entries-completed page.
            _lessonInternalName = lesson.InternalName;
            Title = lesson.LocalizedName;

            var lessonEntryModels = _learnPathDataLoader.GetLessonEntryModels(lesson, _currentInstrumentId, IsCurrentUserPremium);
            // Progress is merged into the models before they are wrapped, so the new view models
            // already show completion and the current marker.
            await SetOrUpdateLessonEntriesResultsAsync(lessonEntryModels, lesson.Id).ConfigureAwait(false);

            // Replaces the whole collection rather than editing it, so bound views get one
            // property change.
            LessonEntries = new ObservableCollection<LessonEntryViewModel>(LessonEntryConverter.ToLessonEntryViewModels(
                    lessonEntryModels,
                    _navigationService,
                    _pageDialogService,
                    _deviceService,
                    _behaviorTracker,
                    _authManager,
                    MobileStorageFactory,
                    MainThreadService,
                    _entryNavigator,
                    EnvironmentProvider));
        }

        public void OnNavigatedFrom(INavigationParameters navigationParameters)
        {

        }

        /// <summary>
        /// Runs on every arrival at the page, and as an async void handler it catches its own
        /// exceptions. Cancellation is ignored, and all other errors go to HandleError.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            var isAllLessonJustCompleted = false;
            var nextPage = "";

            try
            {
                IsRunningAnimation = true;

                // The first arrival only scrolls and animates; it does not look for a
                // completed-entry parameter.
                if (_isFirstPageLoad)
                {
                    await HandleFirstPageLoad().ConfigureAwait(false);
                    return;
                }

                // No entries means nothing to update; the finally block still clears
                // IsRunningAnimation.
                if (LessonEntries == null || LessonEntries.Count < 1)
                {
                    return;
                }

                // A null result from HandleNavigationParameters leaves nextPage empty, so the
                // finally block does not navigate.
                if (parameters.TryGetValue(CurrentCompletedLessonEntryNavParamKey,
                        out CurrentCompletedLessonEntryNavParam lessonEntryNavParam) &&
                    lessonEntryNavParam != null)
                {
                    var tmpIsAllLessonJustCompleted = await HandleNavigationParameters(lessonEntryNavParam, parameters)
                        .ConfigureAwait(false);

                    if (!tmpIsAllLessonJustCompleted.HasValue)
                    {
                        return;
                    }

                    isAllLessonJustCompleted = tmpIsAllLessonJustCompleted.Value;
                }

                // A forwarded next page is used only when the lesson was not just finished, so at
                // most one of the two navigations in the finally block happens.
                if (!isAllLessonJustCompleted && parameters.TryGetValue("NextPageParamKey",
                    out string nextPageFromParams)
                    && !string.IsNullOrWhiteSpace(nextPageFromParams))
                {
                    nextPage = nextPageFromParams;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                HandleError(
                    ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something unexpected happened handling OnNavigatedTo",
                    ex);
            }
            finally
            {
                // Runs after the early returns too; nextPage is only non-empty when the parameters
                // named it.
                if (!string.IsNullOrWhiteSpace(nextPage))
                {
                    // If NextPageNavParamKey is missing, nextPageNavParams stays null and the page
                    // is opened without parameters.
                    parameters.TryGetValue("NextPageNavParamKey", out INavigationParameters nextPageNavParams);

                    await NavigateAsync(nextPage, nextPageNavParams);
                }

                if (isAllLessonJustCompleted)
                {
                    // Passes the lesson id and internal name loaded earlier by LoadDataAsync.
                    var nextPageNavParams = new NavigationParameters
                    {
                        { "LessonIdParamKey", _lessonId },
                        { "LessonInternalNameParamKey", _lessonInternalName },
                    };
                    await NavigateAsync(AllLessonEntriesCompletedPage.CreateTypeName(), nextPageNavParams).ConfigureAwait(false);
                }

                // Cleared only after the navigations finish, so back presses stay blocked until
                // then.
                IsRunningAnimation = false;
            }
        }

        /// <summary>
        /// Clears the flag before anything is awaited, so a second OnNavigatedTo cannot run this
        /// again.
        /// </summary>
        private async Task HandleFirstPageLoad()
        {
            _isFirstPageLoad = false;

            // Finds the entry that SetOrUpdateLessonEntriesResultsAsync marked current during the
            // initial load.
            var currentActiveLessonEntry = LessonEntries?.FirstOrDefault(x => x.LessonEntry.IsCurrent);

            // The exam page lists its songs without the entry view that sets the scroll and
            // visibility commands.
            if (currentActiveLessonEntry != null && ScrollToCommand != null)
            {
                // Without animation the list jumps straight to the current entry before its
                // highlight animation plays.
                await ScrollToCommand.ExecuteAsync(
                        new ScrollToCommandParameter(currentActiveLessonEntry, animated: false))
                    .ConfigureAwait(false);
                if (currentActiveLessonEntry.CurrentLessonEntryAnimationCommand != null)
                {
                    await currentActiveLessonEntry.CurrentLessonEntryAnimationCommand
                        .ExecuteAsync().ConfigureAwait(false);
                }
            }

            if (LessonEntriesUpdateVisibilityCommand != null)
            {
                await LessonEntriesUpdateVisibilityCommand.ExecuteAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns null when the parameter has no entry id, reports the entry as not completed, or
        /// names no loaded entry. Otherwise it returns whether the last entry is now completed.
        /// </summary>
        private async Task<bool?> HandleNavigationParameters(CurrentCompletedLessonEntryNavParam lessonEntryNavParam, INavigationParameters parameters)
        {
            var currentLessonEntryId = lessonEntryNavParam.CurrentLessonEntryId;

            if (!currentLessonEntryId.HasValue || !lessonEntryNavParam.IsCompleted)
            {
                return null;
            }

            var currentLesson =
                LessonEntries?.FirstOrDefault(x => x.LessonEntry.Id == currentLessonEntryId.Value);

            if (currentLesson?.LessonEntry == null)
            {
                return null;
            }

            // The completion animation plays only if the finished entry was the current one,
            // before its status changes.
            if (currentLesson.CompletedLessonEntryAnimationCommand != null && currentLesson.LessonEntry.IsCurrent)
            {
                await currentLesson.CompletedLessonEntryAnimationCommand.ExecuteAsync(
                        new LessonEntryAnimationCommandParameter(currentLesson.LessonEntry))
                    .ConfigureAwait(false);
            }

            // Marks the entry done and drops its current flag, so the search below skips it.
            UpdateCompletedStatus(currentLesson, lessonEntryNavParam);
            currentLesson.LessonEntry.IsCurrent = false;

            // Takes the first incomplete entry in list order, which may come before the finished
            // one: with A done, B pending and C just finished, B becomes next.
            var nextLessonEntry =
                LessonEntries?.FirstOrDefault(x => x.LessonEntry?.IsCompleted == false);

            if (nextLessonEntry != null)
            {
                if (ScrollToCommand != null)
                {
                    await ScrollToCommand.ExecuteAsync(new ScrollToCommandParameter(nextLessonEntry))
                        .ConfigureAwait(false);
                }

                // An entry that is already current is neither flagged again nor animated again.
                if (!nextLessonEntry.LessonEntry.IsCurrent)
                {
                    nextLessonEntry.LessonEntry.IsCurrent = true;
                    if (nextLessonEntry.CurrentLessonEntryAnimationCommand != null)
                    {
                        await nextLessonEntry.CurrentLessonEntryAnimationCommand.ExecuteAsync()
                            .ConfigureAwait(false);
                    }
                }

                // With the go-back key the tap is awaited, so it finishes before the finally block
                // runs; without it the tap runs fire-and-forget.
                if (parameters.TryGetValue(LessonEntryGoBackNavParamKey, out bool _))
                {
                    await nextLessonEntry.OnItemTappedCommand.ExecuteAsync(nextLessonEntry.LessonEntry);
                }
                else
                {
                    nextLessonEntry.OnItemTappedCommand.Execute(nextLessonEntry.LessonEntry);
                }
            }

            // Only the final entry's IsCompleted decides the result; earlier entries that are
            // still pending do not change it.
            var lessonEntries = LessonEntryConverter.ToLessonEntryModels(LessonEntries);
            return lessonEntries.Last().IsCompleted;
        }

        /// <summary>
        /// An explanation becomes finished, and an exercise takes the result carried in the
        /// parameter; any other entry type is left unchanged.
        /// </summary>
        private void UpdateCompletedStatus(
            LessonEntryViewModel lessonEntryViewModel, CurrentCompletedLessonEntryNavParam navParam)
        {
            switch (lessonEntryViewModel.LessonEntry)
            {
                case ExplanationModel explanation:
                    explanation.SetResult(true);
                    return;
                case ExerciseModel exercise:
                    exercise.SetResult(navParam.ExerciseParameter);
                    return;
            }
        }

        protected override async Task DefaultGoBackAsync()
        {
            // Leaving mid-animation is blocked; the request is simply dropped, not queued.
            if (IsRunningAnimation)
            {
                return;
            }

            // Hands the lesson id back to the previous page under
            // LessonDetailPageGoBackNavParamKey.
            var navigationParameters = new NavigationParameters
            {
                { LessonDetailPageGoBackNavParamKey, _lessonId }
            };
            await GoBackAsync(navigationParameters);
        }

        protected override Task SafeDestroyAsync()
        {
            _subscriptionToken.QuietDispose();
            return base.SafeDestroyAsync();
        }

        /// <summary>
        /// Loads stored progress for the lesson's exercises and explanations and writes it into the
        /// models. On the initial load it also marks the first pending entry as current.
        /// </summary>
        private async Task SetOrUpdateLessonEntriesResultsAsync(IList<LessonEntryModel> lessonEntries, Guid lessonId)
        {
            var explanations = lessonEntries
                .Where(l => l is ExplanationModel)
                .Cast<ExplanationModel>()
                .ToList();
            var explanationIds = explanations.Select(e => e.Id).ToList();

            var exercises = lessonEntries
                .Where(l => l is ExerciseModel)
                .Cast<ExerciseModel>()
                .ToList();
            var exerciseIds = exercises.Select(e => e.Id).ToList();

            // Both fetches start before either is awaited, so they run at the same time.
            var exerciseIdsWithResultsTask =
                _learnPathProgressFetcher.GetExerciseIdsWithAccomplishmentsAsync(this, exerciseIds, lessonId);
            var explanationIdsWithFinishedTask =
                _learnPathProgressFetcher.GetExplanationIdsWithFinishedInfosAsync(this, explanationIds, lessonId);

            foreach (var exerciseIdWithAccomplishment in await exerciseIdsWithResultsTask.ConfigureAwait(false))
            {
                var exercise =
                    exercises.FirstOrDefault(e => e.Id == exerciseIdWithAccomplishment.ExerciseId);

                // A result whose id matches no entry in this lesson is logged and skipped instead
                // of stopping the load.
                if (exercise == null)
                {
                    var errorMessage = $"No Exercise found for result with ExerciseId {exerciseIdWithAccomplishment.ExerciseId}";
                    Logger.Error(new NoExerciseFoundForIdException(errorMessage), errorMessage);
                    continue;
                }

                exercise.SetResult(exerciseIdWithAccomplishment);
            }

            foreach (var explanationIdWithFinishedInfo in await explanationIdsWithFinishedTask.ConfigureAwait(false))
            {
                var explanation =
                    explanations.FirstOrDefault(e => e.Id == explanationIdWithFinishedInfo.ExplanationId);
                
                // Same as for exercises: an unknown explanation id is logged and skipped.
                if (explanation == null)
                {
                    var errorMessage = $"No Explanation found for result with ExplanationId {explanationIdWithFinishedInfo.ExplanationId}";
                    Logger.Error(new NoExplanationFoundForResultException(errorMessage), errorMessage);
                    continue;
                }
                
                explanation.SetResult(explanationIdWithFinishedInfo.ExplanationFinished);
            }

            // Set first pending LessonEntry as next
            if (!_isFirstPageLoad)
            {
                return;
            }

            // All flags are cleared first, so at most one entry ends up current; if every entry is
            // completed, none is.
            foreach (var lessonEntry in lessonEntries)
            {
                lessonEntry.IsCurrent = false;
            }

            var firstNonCompletedEntry = lessonEntries
                .FirstOrDefault(l => !l.IsCompleted);

            if (firstNonCompletedEntry != null)
            {
                firstNonCompletedEntry.IsCurrent = true;
            }
        }

        /// <summary>
        /// Hands the check and any offer dialog to the offer manager, with this view model as
        /// context.
        /// </summary>
        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }
}
