/*
 * Drives a multi-step onboarding carousel that collects a goal, an instrument choice, experience,
 * instrument availability and a practice reminder, then creates an anonymous account, opens login
 * or opens pre-registration. Each step's answer comes in through
 * UpdateUserInfoThenChangeIndexCommand (or the reminder commands), is written to the
 * additional-user-infos storage where relevant, kept in _userInfo under its carousel position, and
 * CurrentPosition is advanced. Step positions come from the static
 * GatherUserInfoTemplatesPosition, which InitializeCarouselItems shifts so that the
 * instrument-selection step is present or removed depending on whether an instrument group is
 * preconfigured. Because those positions are static, their shifted values are shared by every
 * instance. The constructor builds the carousel, and InitializeAsync then loads instrument groups
 * and removes the selection step when it is preconfigured.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.ViewModels._Helper.PushNotificationAccessFlowManager;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.RootTabPageNavigator;
using Welrito.Mobile.Helper.UriNavigationHelper.RootTabPage;
using Welrito.Mobile.Helper.SendEmailHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Onboarding.GatherUserInfo;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms.Internals;
using System.Web;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    /// <summary>
    /// View model for the onboarding carousel page. Its commands advance or rewind CurrentPosition,
    /// and the final commands persist the chosen instrument before navigating away.
    /// </summary>
    public class GatherUserInfoPageViewModel : PrismViewModelBase, IInitializeAsync
    {
        /// <summary>
        /// Scale given to every instrument group except the first one after GetAllInstrumentsAsync
        /// reorders them.
        /// </summary>
        private const double MinScale = 0.8;
        /// <summary>
        /// Choice value that both ContinueWithReminderCommand and the schedule step compare
        /// against, so the reminder time is only stored when this exact string arrives.
        /// </summary>
        private const string RememberMeIdentifier = "RememberMe";

        private readonly IIdentityInfoHandler _identityInfoHandler;
        private readonly IAdditionalUserInfosStorage _additionalUserInfosStorage;
        private readonly IRootTabPageNavigator _rootTabPageNavigator;
        private readonly IWebRequestManager _webRequestManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IPushNotificationAccessFlowManager _pushNotificationAccessFlowManager;
        private readonly IPushNotificationManager _pushNotificationManager;

        /// <summary>
        /// Stays null until InitializeAsync has fetched the groups; the instrument-selection step
        /// and the preconfigured lookup read it.
        /// </summary>
        private ObservableCollection<InstrumentGroupModel> _instrumentGroupModels;
        /// <summary>
        /// Group whose InternalName matches the user's current group, looked up only when a group
        /// is preconfigured; null if no fetched group matches.
        /// </summary>
        private InstrumentGroupModel _activeInstrumentGroup;
        /// <summary>
        /// Set only in InitializeAsync for the preconfigured case, and compared in
        /// HandleUserSelectedInstrumentAsync against the selected instrument's group.
        /// </summary>
        private string _preconfiguredInstrumentGroupInternalName;

        /// <summary>
        /// Raw answer of each step keyed by the carousel position it was given on;
        /// HandleUserSelectedInstrumentAsync reads the instrument from the bass/treble position.
        /// </summary>
        private readonly Dictionary<int, object> _userInfo = new Dictionary<int, object>();

        private ObservableCollection<InstrumentModel> _instrumentModels;
        public ObservableCollection<InstrumentModel> InstrumentModels
        {
            get => _instrumentModels;
            private set => SetProperty(ref _instrumentModels, value);
        }
        private ObservableCollection<GatherUserInfoPageModel> _carouselItems;
        public ObservableCollection<GatherUserInfoPageModel> CarouselItems
        {
            get => _carouselItems;
            private set => SetProperty(ref _carouselItems, value);
        }
        /// <summary>
        /// Starts at -1 so the first real position assignment counts as a change and is tracked.
        /// </summary>
        private int _currentPosition = -1;
        public int CurrentPosition
        {
            get => _currentPosition;
            set
            {
                // Tracking runs before SetProperty and only when the value differs, so reassigning
                // the same position logs nothing.
                if (value != _currentPosition)
                {
                    TryTrackPosition(value);
                }

                SetProperty(ref _currentPosition, value);
            }
        }
        /// <summary>
        /// Sends a position-changed event with the tracking name for the position; any exception is
        /// logged and swallowed so a tracking failure never blocks the carousel move.
        /// </summary>
        private void TryTrackPosition(int value)
        {
            try
            {
                Track(new Dictionary<string, object>
                {
                    {"Position", GatherUserInfoTemplatesPosition.GetTrackingName(value)},
                }, "GatherUserInfoPosChanged");
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong tracking gather user info carousel position");
            }
        }

        private int _scheduledTimeInMinutes;

        public int ScheduledTimeInMinutes
        {
            get => _scheduledTimeInMinutes;
            set
            {
                // Snaps to the nearest multiple of 30 using Math.Round's default
                // round-half-to-even: 1105 gives 36.83, rounded to 37, stored as 1110; 75 gives
                // 2.5, rounded to 2, stored as 60.
                var roundedMinutes = (int)(Math.Round(value / 30.0, 0) * 30);
                SetProperty(ref _scheduledTimeInMinutes, roundedMinutes);
            }
        }

        //command per mvvm
        private ICommand _navigatePreviousItemCommand;
        /// <summary>
        /// Steps the carousel back one item, or leaves the page when already at the first item.
        /// </summary>
        public ICommand NavigatePreviousItemCommand => _navigatePreviousItemCommand ?? (_navigatePreviousItemCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigatePreviousItemCommand)), DecrementCurrentPositionAsync));

        private ICommand _userInfoUpdateCommand;
        /// <summary>
        /// Accepts either a plain answer or a tuple of answer and tappable view. The can-execute
        /// predicate refuses while IsBusy is set, and NotifyBusyEnd sits in finally so it runs even
        /// when saving throws.
        /// </summary>
        public ICommand UpdateUserInfoThenChangeIndexCommand => _userInfoUpdateCommand ?? (_userInfoUpdateCommand = new TrackableDelegateCommand<object>(this, GetCommandName(nameof(UpdateUserInfoThenChangeIndexCommand)), async o =>
            {
                try
                {
                    object result;
                    if (o is Tuple<object, Views.Onboarding.GatherUserInfoTemplates.TapAnimationView.ITapAnimateAble> nestedResult)
                    {
                        // Tuple path: the tap animation plays first, then the answer is saved, and
                        // a 250 ms pause keeps the command busy so a second tap in that window is
                        // refused.
                        NotifyBusyStart(false);
                        if (nestedResult.Item2 != null)
                        {
                            await nestedResult.Item2.AnimateTapAsync();
                        }

                        await SaveUserInfoThenIncrementCurrentPositionAsync(nestedResult.Item1);
                        await Task.Delay(250);
                    }
                    else
                    {
                        // Plain answers pass true to NotifyBusyStart, the tuple path passes false.
                        NotifyBusyStart(true);
                        await SaveUserInfoThenIncrementCurrentPositionAsync(o);
                    }
                }
                finally
                {
                    NotifyBusyEnd();
                }
            }
            , (o) => !IsBusy));

        private ICommand _createProfileCommand;
        /// <summary>
        /// Persists the chosen instrument, then opens pre-registration, through the push-permission
        /// page when that flow is required.
        /// </summary>
        public ICommand CreateProfileCommand => _createProfileCommand ?? (_createProfileCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(CreateProfileCommand)), NavigateToPreRegistrationAsync));

        private ICommand _getStartedCommand;
        /// <summary>
        /// Creates an anonymous user, persists the chosen instrument and navigates to the root tab
        /// page.
        /// </summary>
        public ICommand GetStartedCommand => _getStartedCommand ?? (_getStartedCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(GetStartedCommand)), LoginAnonymouslyAsync));

        private ICommand _loginCommand;
        /// <summary>
        /// Persists the chosen instrument while opening the login page with the push-access check.
        /// </summary>
        public ICommand LoginCommand => _loginCommand ?? (_loginCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(LoginCommand)), NavigateToLoginPageAsync));

        private ICommand _instrumentNotListedCommand;
        public ICommand InstrumentNotListedCommand
        {
            get
            {
                // Opens a support email with a localized subject, an empty body and the current
                // instrument group name; any failure is shown through HandleError instead of
                // propagating.
                return _instrumentNotListedCommand ?? (_instrumentNotListedCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(InstrumentNotListedCommand)), async () =>
                {
                    try
                    {
                        var uiHandler = (IHasUiHandlers)this;
                        var subject = ResxHelper.Localize("InstrumentSelectionPageContactEmailSubject");
                        var instrumentGroupInternalName = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();
                        await MailSender.ContactSupportWithAppInfoAsync(uiHandler, subject, string.Empty, instrumentGroupInternalName);
                    }
                    catch (Exception e)
                    {
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong writing email for missing instrument", e);
                    }
                }));
            }
        }

        private ICommand _continueWithReminderCommand;
        public ICommand ContinueWithReminderCommand
        {
            get
            {
                // Asks for push permission and then advances with the reminder choice, so the
                // schedule step stores the selected time.
                return _continueWithReminderCommand ?? (_continueWithReminderCommand 
                           = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ContinueWithReminderCommand)), 
                               async () => await RequestPushAsync(RememberMeIdentifier)));
            }
        }

        private ICommand _skipReminderCommand;
        public ICommand SkipReminderCommand
        {
            get
            {
                // Same permission request as the reminder command, but advances with null, so no
                // reminder time is stored.
                return _skipReminderCommand ?? (_skipReminderCommand
                           = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SkipReminderCommand)),
                               async () => await RequestPushAsync(null)));
            }
        }

        #region Wind-App administration stuff

        private bool _isInstrumentGroupPreconfigured;

        /// <summary>
        /// Set once in the constructor from the instrument helper; decides whether the
        /// instrument-selection step is removed and which persistence path
        /// HandleUserSelectedInstrumentAsync takes.
        /// </summary>
        public bool IsInstrumentGroupPreconfigured
        {
            get => _isInstrumentGroupPreconfigured;
            set => SetProperty(ref _isInstrumentGroupPreconfigured, value);
        }

        #endregion

        public GatherUserInfoPageViewModel(
#region PrismViewModelBase
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
#endregion
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IPushNotificationAccessFlowManager pushNotificationAccessFlowManager,
            IPushNotificationManager pushNotificationManager,
            IIdentityInfoHandler identityInfoHandler, 
            IAdditionalUserInfosStorage additionalUserInfosStorage, 
            IRootTabPageNavigator rootTabPageNavigator)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _webRequestManager = webRequestManager;
            _currentInstrumentHelper = currentInstrumentHelper;
            _pushNotificationAccessFlowManager = pushNotificationAccessFlowManager;
            _pushNotificationManager = pushNotificationManager;
            _identityInfoHandler = identityInfoHandler;
            _additionalUserInfosStorage = additionalUserInfosStorage;
            _rootTabPageNavigator = rootTabPageNavigator;

            // Must be set before InitializeCarouselItems and InitializeAsync, both of which branch
            // on it.
            IsInstrumentGroupPreconfigured = _currentInstrumentHelper.IsInstrumentGroupPreConfigured();

            // CarouselItems is still null here, so this always takes the building branch; removal
            // of the selection step is left to InitializeAsync.
            InitializeCarouselItems();
            // The setter applies the 30-minute rounding to the converted evening time.
            ScheduledTimeInMinutes = new TimeSpan(18, 30, 0).ToTodayMinutes(); // no animation, just set value
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                // Only awaited for its side effects; the returned value is not used here.
                await _pushNotificationManager.PushNotificationAccessFlowIsRequiredAsync();
                _instrumentGroupModels = new ObservableCollection<InstrumentGroupModel>(await GetAllInstrumentsAsync());
                
                // Both branches call InitializeCarouselItems, but only the preconfigured one can
                // satisfy its removal condition.
                if (IsInstrumentGroupPreconfigured)
                {
                    _preconfiguredInstrumentGroupInternalName = _currentInstrumentHelper.GetPreconfiguredInstrumentGroupInternalName();
                    var currentInstrumentGroupInternalName = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();
                    _activeInstrumentGroup = _instrumentGroupModels.FirstOrDefault(
                        ig => ig.InternalName == currentInstrumentGroupInternalName);
                    if (_activeInstrumentGroup != null)
                    {
                        // The instruments of the preconfigured group are shown directly, since the
                        // group-selection step is dropped.
                        InstrumentModels = new ObservableCollection<InstrumentModel>(_activeInstrumentGroup.Instruments);
                    }
                    InitializeCarouselItems();
                }
                else
                {
                    InitializeCarouselItems();
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "Something went wrong initializing GatherUserInfoPageViewModel");
                // The error is logged as fatal and rethrown, so the caller sees the failed
                // initialization.
                throw;
            }
        }

        /// <summary>
        /// Order matters: permission is requested and tracked, the push manager is initialized, and
        /// only then does the carousel advance with the given choice.
        /// </summary>
        private async Task RequestPushAsync(string updatedItem)
        {
            var permissionGranted = await _pushNotificationManager.RequestPermissionAsync();
            Track(new Dictionary<string, object> {{ "permissionGranted", permissionGranted }}, nameof(RequestPushAsync));
            await _pushNotificationManager.InitializeAsync();
            await SaveUserInfoThenIncrementCurrentPositionAsync(updatedItem);
        }
        
        /// <summary>
        /// Building branch runs while CarouselItems is null; the else branch removes the
        /// instrument-selection item when a group is preconfigured. Both adjust the static
        /// positions so each item's Position keeps matching its list index, which code such as
        /// CarouselItems[GatherInfoExperience] relies on.
        /// </summary>
        private void InitializeCarouselItems()
        {
            if (CarouselItems == null)
            {
                // A negative selection position means the step was removed earlier, possibly by
                // another instance since the positions are static. It is reinserted at the
                // bass/treble position and every later step moves up one; with bass/treble at 1,
                // selection takes 1 and bass/treble becomes 2.
                if (GatherUserInfoTemplatesPosition.GatherInstrumentSelection < 0)
                {
                    GatherUserInfoTemplatesPosition.GatherInstrumentSelection = GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble;
                    GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble++;
                    GatherUserInfoTemplatesPosition.GatherInfoExperience++;
                    GatherUserInfoTemplatesPosition.GatherInfoInstrumentAvailable++;
                    GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice++;
                    GatherUserInfoTemplatesPosition.UserProfileWithLogin++;
                }
                // Seven items in fixed order: goal at 0, then selection, bass/treble, experience,
                // availability, schedule and profile.
                CarouselItems = new ObservableCollection<GatherUserInfoPageModel>
                {
                    new GatherUserInfoPageModel
                    {
                        Position = 0,
                        Title = ResxHelper.Localize("GatherInfoGoalSelectionTitle"),
                        SubTitle = string.Empty,
                    },
                    new GatherUserInfoPageModel
                    {
                        Position = GatherUserInfoTemplatesPosition.GatherInstrumentSelection,
                        Title = ResxHelper.Localize("GatherInfoInstrumentSelectionTitle"),
                        SubTitle = ResxHelper.Localize("GatherInfoInstrumentSelectionSubtitle"),
                    },
                    new GatherUserInfoPageModel
                    {
                        Position = GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble,
                        Title = ResxHelper.Localize("GatherInfoInstrumentSelectionTitle"),
                        SubTitle = ResxHelper.Localize("GatherInfoInstrumentSelectionSubtitle"),
                    },
                    new GatherUserInfoPageModel
                    {
                        Position = GatherUserInfoTemplatesPosition.GatherInfoExperience,
                        Title = GetTitleResourceName(null),
                        SubTitle = string.Empty,
                    },
                    new GatherUserInfoPageModel
                    {
                        Position = GatherUserInfoTemplatesPosition.GatherInfoInstrumentAvailable,
                        Title = ResxHelper.Localize("GatherInfoInstrumentAvailabilitySelectionTitle"),
                        SubTitle = string.Empty,
                    },
                    new GatherUserInfoPageModel
                    {
                        Position = GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice,
                        Title = ResxHelper.Localize("GatherInfoPracticeScheduleSettingTitle"),
                        SubTitle = string.Empty,
                    },
                    new GatherUserInfoPageModel
                    {
                        Position = GatherUserInfoTemplatesPosition.UserProfileWithLogin,
                        Title = ResxHelper.Localize("GatherInfoCreateProfileWithLoginTitle"),
                        SubTitle = ResxHelper.Localize("GatherInfoCreateProfileWithLoginTitle"),
                    },
                };
            }
            else if(IsInstrumentGroupPreconfigured
                    && CarouselItems.Count >= GatherUserInfoTemplatesPosition.GatherInstrumentSelection
                    && GatherUserInfoTemplatesPosition.GatherInstrumentSelection > 0)
            {
                // Drops the selection item at its index, marks the step as absent with -1 and
                // moves every later position down one, keeping positions aligned with list
                // indexes.
                CarouselItems.RemoveAt(GatherUserInfoTemplatesPosition.GatherInstrumentSelection);
                GatherUserInfoTemplatesPosition.GatherInstrumentSelection = -1;
                GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble--;
                GatherUserInfoTemplatesPosition.GatherInfoExperience--;
                GatherUserInfoTemplatesPosition.GatherInfoInstrumentAvailable--;
                GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice--;
                GatherUserInfoTemplatesPosition.UserProfileWithLogin--;
            }
        }

        /// <summary>
        /// Bridges the callback-based cached fetch to a single awaited result through a
        /// TaskCompletionSource. The callback groups instruments by group and moves the user's
        /// group to the front; any failure yields an empty list.
        /// </summary>
        private async Task<IList<InstrumentGroupModel>> GetAllInstrumentsAsync()
        {
            var instrumentsTcs = new TaskCompletionSource<IList<InstrumentGroupModel>>();
            var success = await _webRequestManager
                .PublicFetchCached(this,
                        (client, cancellationToken) => client.GetInstrumentsWithHttpMessagesAsync(
                            null, cancellationToken),
                        $"{nameof(InstrumentSelectionPageViewModel)}", nameof(GetAllInstrumentsAsync))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting instruments")
                    .OnNewDataAsync(
                        async (IList<PublicInstrument> instrumentsFromServer) =>
                        {
                            try
                            {
                                // Groups are created on the first instrument that names them, so
                                // each group appears once and collects all of its instruments.
                                var instrumentGroupDict = new Dictionary<string, InstrumentGroupModel>();
                                foreach (var publicInstrument in instrumentsFromServer)
                                {
                                    var instrumentGroupInternalName = publicInstrument.InstrumentGroup.InternalName;
                                    if (!instrumentGroupDict.ContainsKey(instrumentGroupInternalName))
                                    {
                                        instrumentGroupDict.Add(instrumentGroupInternalName,
                                            new InstrumentGroupModel(publicInstrument.InstrumentGroup));
                                    }
                                    if (instrumentGroupDict.TryGetValue(instrumentGroupInternalName,
                                        out var instrumentGroupModel))
                                    {
                                        instrumentGroupModel.Instruments.Add(
                                            new InstrumentModel(publicInstrument));
                                    }
                                    else
                                    {
                                        var errorMessage = $"tried to add instrument({publicInstrument.Id}) to instrumentgroup({publicInstrument.InstrumentGroup.InternalName}), but instrumentgroup not found.";
                                        Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                                    }
                                }

                                var userInstrumentGroupInternalName = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();
                                if (userInstrumentGroupInternalName == null)
                                {
                                    // With no current group, the groups are returned in dictionary
                                    // order and none is rescaled.
                                    instrumentsTcs.TrySetResult(instrumentGroupDict.Values.ToList());
                                }
                                else if (instrumentGroupDict.TryGetValue(userInstrumentGroupInternalName,
                                    out var currentInstrumentGroup))
                                {
                                    // Reorders so the user's group comes first: with groups A, B,
                                    // C and B as the user's group, the result is B followed by A
                                    // and C.
                                    instrumentGroupDict.Remove(userInstrumentGroupInternalName);
                                    var instrumentGroupModels = instrumentGroupDict.Values.ToList();
                                    instrumentGroupModels.Insert(0, currentInstrumentGroup);
                                    // Only the groups after the front one are shrunk to MinScale;
                                    // the user's group keeps its scale.
                                    instrumentGroupModels.Skip(1).ForEach(i => i.Scale = MinScale);
                                    instrumentsTcs.TrySetResult(instrumentGroupModels);
                                }
                                else
                                {
                                    // A current group that is missing from the fetched list is
                                    // logged, and the groups are returned without reordering.
                                    var errorMessage = $"No instrumentgroup found for current app instrument group: {userInstrumentGroupInternalName}";
                                    Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                                    instrumentsTcs.TrySetResult(instrumentGroupDict.Values.ToList());
                                }
                            }
                            catch (Exception e)
                            {
                                base.HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), 
                                    "Loading instruments failed", e);
                                // Errors inside the callback still complete the task with an empty
                                // list, so the awaiting caller does not hang on them.
                                instrumentsTcs.TrySetResult(new List<InstrumentGroupModel>());
                            }
                        })
                    .FetchAsync();
            // On a failed fetch the result is an empty list; TrySetResult only takes effect if the
            // callback has not already set one, since a TaskCompletionSource completes once.
            if (!success)
            {
                instrumentsTcs.TrySetResult(new List<InstrumentGroupModel>());
            }
            return await instrumentsTcs.Task;
        }

        /// <summary>
        /// Ignores anything that is not an instrument group. Otherwise it shows that group's
        /// instruments and retitles the experience step for the group.
        /// </summary>
        private void DisplayInstruments(object updatedItem)
        {
            if(!(updatedItem is InstrumentGroupModel instrument))
            {
                return;
            }

            InstrumentModels = new ObservableCollection<InstrumentModel>(instrument.Instruments);
            CarouselItems[GatherUserInfoTemplatesPosition.GatherInfoExperience].Title =
                ResxHelper.Localize(GetTitleResourceName(instrument.InternalName));
        }

        private async Task NavigateToPreRegistrationAsync()
        {
            await HandleUserSelectedInstrumentAsync();
            if((await _pushNotificationManager.PushNotificationAccessFlowIsRequiredAsync()))
            {
                // The pre-registration target, including its own query string, is URL-encoded so
                // it travels as one parameter value to the push-access page, which then navigates
                // one level up to it.
                var navigationTarget = HttpUtility.UrlEncode($"../{PageNames.PreRegistrationPage}?{PreRegistrationPageViewModel.BackNavigationAllowedNavigationParamName}={false}");
                await NavigateAsync($"{PageNames.PushNotificationAccessPage}?{PushNotificationAccessPageViewModel.NavigationParameterNavigationTargetKey}={navigationTarget}");
            }
            else
            {
                // Back navigation is disabled on pre-registration in both branches.
                await NavigateAsync(PageNames.PreRegistrationPage, new NavigationParameters
                {
                    { PreRegistrationPageViewModel.BackNavigationAllowedNavigationParamName, false },
                });
            }
        }

        private async Task LoginAnonymouslyAsync()
        {
            // The anonymous account is created first, then the instrument is persisted, then the
            // root tab target is resolved and opened.
            await CreateAnAnonymousUserAsync();
            await HandleUserSelectedInstrumentAsync();

            var navigationUri = await GetNavigationUriAsync();
            await NavigateAsync(navigationUri);
            
            async Task<string> GetNavigationUriAsync()
            {
                var navigationUri = await _rootTabPageNavigator.GetRootTabPageNavTargetAsync(this, UriPaths.PreRootTabPageRelative);
                return navigationUri;
            }
        }
        
        private Task NavigateToLoginPageAsync()
        {
            // Persisting the instrument and navigating to login run concurrently through
            // Task.WhenAll, with no order between them; the returned task faults if either does.
            return Task.WhenAll(HandleUserSelectedInstrumentAsync(), 
                _pushNotificationAccessFlowManager.NavigateToLoginPageWithPushAccessCheckAsync(RequestsCancellationToken, this));
        }

        /// <summary>
        /// Registers or fetches an anonymous user from the device id, UI language, cached referrer
        /// and onboarding answers, then stores the returned identity and updates the app-wide user
        /// and configuration.
        /// </summary>
        private async Task CreateAnAnonymousUserAsync()
        {
            var deviceId = MobileStorageFactory.DeviceId;
            // Two-letter ISO 639 code of the current culture, such as "de" or "en".
            var iso639KeyLanguageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            var referrer = await AkavacheUtil.GetObjectOrDefaultAsync<string>(AkavacheUtil.Cache, "referrer", RequestsCancellationToken);
            var customHeaders = new Dictionary<string, List<string>>
            {
                {"taltatra-MobileSecret", new List<string>{"<mobile-secret>"}},
            };


            // Holds the goal, experience, reminder time and instrument availability written by
            // SaveUserInfoThenIncrementCurrentPositionAsync during the carousel.
            var additionalUserInfos = _additionalUserInfosStorage.Get();

            // The request uses CancellationToken.None, so it is not cancelled together with the
            // page's request token.
            var httpResponse = await AuthManager.ExecuteUsingUnauthenticatedHttpClient(client =>
                    client.CreateOrGetAnonymousUserWithHttpMessagesAsync(deviceId, iso639KeyLanguageCode, referrer,
                        additionalUserInfos.Goal, additionalUserInfos.Experience, additionalUserInfos.RemindAt,
                        additionalUserInfos.InstrumentAvailableDuringOnboarding,
                        customHeaders: customHeaders, cancellationToken: CancellationToken.None));

            var res = httpResponse.Body;
            var user = res.ConfigurationAndUser.User;

            var identityInfo =
                new IdentityInfo()
                {
                    IsError = false,
                    Username = user.Email,
                    UserInfo = UserInfo.FromUser(user),
                    AnonymousAuthToken = new AnonymousAuthToken
                    {
                        Jwt = res.Jwt,
                        JwtExpiration = res.JwtExpiration ?? throw new NullReferenceException("no jwt expiration was given in response"),
                        AnonymousRefreshToken = res.AnonymousRefreshToken
                    }
                };

            // The identity is persisted before the global user, tracker user and configuration are
            // set.
            await _identityInfoHandler.PersistAsync(identityInfo);
            App.User = user;
            await BehaviorTracker.SetUserAsync(user);
            App.Configuration = res.ConfigurationAndUser.Configuration;
        }

        private async Task HandleUserSelectedInstrumentAsync()
        {
            // Precondition: the bass/treble step must already be saved, because the dictionary
            // indexer throws KeyNotFoundException for a missing key; a value that is not an
            // InstrumentModel is reported and nothing is persisted.
            if (!(_userInfo[GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble] is InstrumentModel instrument))
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Continue command was executed but no instrument selected");
                return;
            }

            if (IsInstrumentGroupPreconfigured)
            {
                // In the preconfigured case only instruments of the preconfigured group are
                // accepted; any other group throws.
                if (instrument.InstrumentGroupInternalName == _preconfiguredInstrumentGroupInternalName)
                {
                    await HandleTappedOnInstrumentForPreconfiguredInstrumentGroupAsync(instrument);
                }
                else
                {
                    throw new Exception(
                        "Selecting a different instrument group as the predefined one is only allowed in wind app. UX flow is fucked up.");
                }
            }
            else
            {
                //only happens in wind app
                await HandleOnInstrumentTappedWithWindAppAsync(instrument);
            }
        }

        /// <summary>
        /// Differs from HandleOnInstrumentTappedWithWindAppAsync only in the event name tracked
        /// before persisting.
        /// </summary>
        private Task HandleTappedOnInstrumentForPreconfiguredInstrumentGroupAsync(InstrumentModel instrument)
        {
            Track(GetTrackingProperties(instrument), "TappedOnInstrumentForInstrumentGroup");
            return PersistInstrumentAsync(instrument);
        }

        private Task HandleOnInstrumentTappedWithWindAppAsync(InstrumentModel instrument)
        {
            Track(GetTrackingProperties(instrument), "TappedOnInstrumentWithWindApp");
            return PersistInstrumentAsync(instrument);
        }

        private async Task PersistInstrumentAsync(InstrumentModel instrument)
        {
            await _currentInstrumentHelper.PersistAsync(instrument);
        }

        /// <summary>
        /// Records the answer of the current step and advances one item, doing nothing on the last
        /// item. Which storage setter or UI update runs depends on which static position
        /// CurrentPosition matches, so these checks must use the positions as currently shifted.
        /// </summary>
        private async Task SaveUserInfoThenIncrementCurrentPositionAsync(object updatedItem)
        {
            if (CurrentPosition < CarouselItems.Count - 1)
            {
                if (CurrentPosition == 0)
                {
                    // The goal step is fixed at position 0; a non-string answer stores null.
                    _additionalUserInfosStorage.SetGoal(updatedItem as string);
                }
                if (CurrentPosition == GatherUserInfoTemplatesPosition.GatherInfoExperience)
                {
                    _additionalUserInfosStorage.SetExperience(updatedItem as string);
                }

                if (CurrentPosition == GatherUserInfoTemplatesPosition.GatherInfoInstrumentAvailable
                    && updatedItem is string instrumentAvailableChoice)
                {
                    // Only the exact string "HasInstrument" counts as true; any other string
                    // stores false.
                    var hasInstrumentAvailable = instrumentAvailableChoice == "HasInstrument";
                    _additionalUserInfosStorage.SetInstrumentAvailableDuringOnboarding(hasInstrumentAvailable);
                }

                // The > 0 check keeps this from matching when the selection step has been removed
                // and its position is -1.
                if (CurrentPosition == GatherUserInfoTemplatesPosition.GatherInstrumentSelection 
                    && GatherUserInfoTemplatesPosition.GatherInstrumentSelection > 0)
                {
                    DisplayInstruments(updatedItem);
                }

                if (CurrentPosition == GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble 
                    && IsInstrumentGroupPreconfigured)
                {
                    // With a preconfigured group there is no selection step to call
                    // DisplayInstruments, so the experience title is set from the active group
                    // here; a null group gives the generic key.
                    CarouselItems[GatherUserInfoTemplatesPosition.GatherInfoExperience].Title
                        = ResxHelper.Localize(GetTitleResourceName(_activeInstrumentGroup?.InternalName));
                }

                if (CurrentPosition == GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice
                    && updatedItem is string reminderChoice)
                {
                    // The null sent by SkipReminderCommand fails the string pattern above, so no
                    // reminder time is stored.
                    if (reminderChoice == RememberMeIdentifier)
                    {
                        _additionalUserInfosStorage.SetRemindAt(ScheduledTimeInMinutes.ToTodayTime());
                    }
                }

                // Stored under the position before incrementing, so each answer stays keyed by the
                // step it answered.
                _userInfo[CurrentPosition] = updatedItem;
                CurrentPosition++;

                if (CurrentPosition == GatherUserInfoTemplatesPosition.GatherInstrumentSelection)
                {
                    //well we want to have the order of instrumentgroups displayed
                    //with "our" instrumentgroup at the right
                    //however - we want to have the position of instruments stable
                    //(previous/next on the scrollview have to be the previous/next instrumentgroup)
                    //therefore we set the index new
                    var instrumentIndex = 0;
                    // Indexes follow the list order built in GetAllInstrumentsAsync, so the user's
                    // group gets 0.
                    foreach (var instrumentGroup in _instrumentGroupModels)
                    {
                        instrumentGroup.Index = instrumentIndex;
                        instrumentIndex++;
                    }
                    

                    // Guards the index into CarouselItems and skips the case where the selection
                    // step was removed.
                    if (CarouselItems != null && CarouselItems.Count > GatherUserInfoTemplatesPosition.GatherInstrumentSelection
                                              && GatherUserInfoTemplatesPosition.GatherInstrumentSelection > 0)
                    {
                        await Task.Delay(300);//a bit time to see the checkbox selected
                        CarouselItems[GatherUserInfoTemplatesPosition.GatherInstrumentSelection].Instruments = _instrumentGroupModels;
                    }
                }
            }
        }

        private Task DecrementCurrentPositionAsync()
        {
            // At the first item, or before any position is set, the command leaves the page
            // instead of decrementing.
            if (CurrentPosition <= 0)
            {
                return GoBackAsync();
            }
            CurrentPosition--;
            return Task.CompletedTask;
        }

        private static Dictionary<string, object> GetTrackingProperties(InstrumentModel instrument, string userInstrumentGroupInternalName = null)
        {
            // The caller can override the tracked group name; without one the instrument's own
            // group is used.
            userInstrumentGroupInternalName ??= instrument.InstrumentGroupInternalName;
            return new Dictionary<string, object>
            {
                {"Instrument", instrument.InternalName},
                {"InstrumentGroup", userInstrumentGroupInternalName },
            };
        }

        /// <summary>
        /// Maps a group's internal name to the resource key of its experience-step title. Null or
        /// empty gives the generic key and logs an error.
        /// </summary>
        private string GetTitleResourceName(string instrumentGroupInternalName)
        {
            if(string.IsNullOrEmpty(instrumentGroupInternalName))
            {
                var errorMessage = "Something went wrong getting experienceTitle (resource). Provided instrumentGroupInternalName is null or empty.";
                Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                return "ExperienceTitle";
            }

            switch(instrumentGroupInternalName)
            {
                case "Trumpet":
                    return "TrumpetExperienceTitle";
                case "Recorder":
                    return "RecorderExperienceTitle";
                case "Clarinet":
                    return "ClarinetExperienceTitle";
                case "Euphonium":
                    return "EuphoniumExperienceTitle";
                case "Flute":
                    return "FluteExperienceTitle";
                case "Horn":
                    return "HornExperienceTitle";
                case "Saxophone":
                    return "SaxophoneExperienceTitle";
                case "Trombone":
                    return "TromboneExperienceTitle";
                case "Tuba":
                    return "TubaExperienceTitle";
                // Unknown groups are logged but still get a key built from the name, for example
                // "Oboe" gives "OboeExperienceTitle".
                default:
                    var errorMessage = $"Something went wrong getting experienceTitle (resource). Provided instrumentGroupInternalName {instrumentGroupInternalName} not found.";
                    Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                    return $"{instrumentGroupInternalName}ExperienceTitle";
            }
        }
    }
}
