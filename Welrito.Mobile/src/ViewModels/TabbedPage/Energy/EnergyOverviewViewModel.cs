/*
 * Shows the user's energy as a fill ratio and, while energy is below maximum, counts down once a
 * second to the next automatic refill. LoadEnergyInfo is the single entry point: it first settles
 * any uncommitted purchase, then fetches the energy info and, in the new-data handler, sets the
 * bound properties and replaces the countdown timer. The refresh command passes true so
 * IsRefreshing is toggled, while both purchase commands buy first and then reload with false so
 * IsBusy is toggled. The countdown timer is the shared mutable state; Destroy stops it, and
 * reaching zero stops it and triggers a reload that builds a new one.
 */
using System;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Rest;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Purchases.Api;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.BehaviorTracking;

namespace Welrito.Mobile.ViewModels.TabbedPage.Energy
{
    public class EnergyOverviewViewModel : PrismViewModelBase, IDestructible
    {
        private readonly IWebRequestManager _webRequestManager;
        private readonly IAuthManager _authManager;
        private readonly IPurchaseManager _purchaseManager;

        /// <summary>
        /// Holds at most one live countdown: it is stopped before being replaced, in Destroy, and
        /// when it reaches zero. A stopped StoppableTimer cannot run again, so each load that needs
        /// a countdown creates a new instance.
        /// </summary>
        private StoppableTimer _currentCountDownTimer;

        private bool _showNextEnergyBoostInfo;
        private string _remainingTimeToRefill1;
        private string _remainingTimeToRefill2;
        private bool _isRefreshing;
        private bool _userHasUnlimitedEnergy;
        private double _energyLevel;

        public bool ShowNextEnergyBoostInfo
        {
            get => _showNextEnergyBoostInfo;
            set => SetProperty(ref _showNextEnergyBoostInfo, value);
        }

        public string RemainingTimeToRefillText1
        {
            get => _remainingTimeToRefill1;
            set => SetProperty(ref _remainingTimeToRefill1, value);
        }

        public string RemainingTimeToRefillText2
        {
            get => _remainingTimeToRefill2;
            set => SetProperty(ref _remainingTimeToRefill2, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            private set => SetProperty(ref _isRefreshing, value);
        }

        public bool UserHasUnlimitedEnergy
        {
            get => _userHasUnlimitedEnergy;
            private set => SetProperty(ref _userHasUnlimitedEnergy, value);
        }

        public double EnergyLevel
        {
            get => _energyLevel;
            private set => SetProperty(ref _energyLevel, value);
        }

        private ICommand _refreshCommand;

        /// <summary>
        /// Passes isRefreshRequested: true so the start and finally handlers toggle IsRefreshing
        /// instead of IsBusy; the can-execute check rejects a refresh while either flag is set.
        /// </summary>
        public ICommand RefreshCommand =>
            _refreshCommand ?? (_refreshCommand = new TrackableDelegateCommand(this,
                GetCommandName(nameof(RefreshCommand)),
                async () => { await LoadEnergyInfo(isRefreshRequested: true); },
                () => !IsRefreshing && !IsBusy));

        private ICommand _refillEnergyCommand;

        public ICommand RefillEnergyCommand => _refillEnergyCommand ??
                                               (_refillEnergyCommand = new BusinessAwareDelegateCommand(this,
                                                   GetCommandName(nameof(RefillEnergyCommand)),
                                                   async () =>
                                                   {
                                                       // The purchase helper is awaited before the reload,
                                                       // so the energy info is fetched only after the
                                                       // purchase handling returns; the reload passes false
                                                       // and uses IsBusy.
                                                       await PurchaseHelper.PurchaseProductAndHandleTaltatraActionAsync(
                                                           _purchaseManager,
                                                           _authManager,
                                                           PurchasableProduct.PlaytimeRefill, BehaviorTracker);

                                                       await LoadEnergyInfo(isRefreshRequested: false);
                                                   }));

        private ICommand _addUnlimitedPlayTimeFor30DaysCommand;

        public ICommand AddUnlimitedPlayTimeFor30DaysCommand =>
            _addUnlimitedPlayTimeFor30DaysCommand ??
            (_addUnlimitedPlayTimeFor30DaysCommand =
                new BusinessAwareDelegateCommand(this, GetCommandName(nameof(AddUnlimitedPlayTimeFor30DaysCommand)),
                    async () =>
                    {
                        await PurchaseHelper.PurchaseProductAndHandleTaltatraActionAsync(_purchaseManager, _authManager,
                            PurchasableProduct.AddUnlimitedPlayTimeFor30Days, BehaviorTracker);

                        await LoadEnergyInfo(isRefreshRequested: false);
                    }));

        public EnergyOverviewViewModel(
            INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager, IAuthManager authManager, IPurchaseManager purchaseManager)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker)
        {
            _webRequestManager = webRequestManager;
            _authManager = authManager;
            _purchaseManager = purchaseManager;
        }

        /// <summary>
        /// Null-conditional because the timer exists only after a load reached the countdown
        /// branch, and the view model can be destroyed before that.
        /// </summary>
        public void Destroy()
        {
            _currentCountDownTimer?.Stop();
        }

        public async Task LoadEnergyInfo(bool isRefreshRequested)
        {
            try
            {
                // A failure while settling an uncommitted purchase is reported through HandleError
                // but does not stop the energy info from being fetched below.
                await PurchaseHelper.HandleUncommittedProductAsync(_purchaseManager, _authManager, BehaviorTracker);
            }
            catch (Exception ex)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Handling an uncommitted purchase failed", ex);
            }

            // The start and finally handlers set and clear whichever busy flag isRefreshRequested
            // selects.
            await _webRequestManager
                .FetchUncached<UserEnergyInfo>(client => client.GetUserEnergyInfoWithHttpMessagesAsync())
                .WithDefaultFailureHandlers(
                    this,
                    "ApplicationAnUnexpectedErrorOccuredMessage",
                    "Something went wrong fetching user energy info")
                .OnNewDataSynchronous(userEnergyInfo =>
                {
                    try
                    {
                        if (!userEnergyInfo.LosesEnergy)
                        {
                            // user does not lose energy at all
                            // therefore his energy bar is completely filled and never empties
                            // and all relevant messages and actions are hidden

                            EnergyLevel = 1;
                            UserHasUnlimitedEnergy = true;
                            ShowNextEnergyBoostInfo = false;
                            return;
                        }

                        // The cast makes the division floating-point even if both values are
                        // integers: 3 of 5 gives 0.6 where integer division would give 0, and a
                        // maximum of 0 gives Infinity or NaN rather than throwing.
                        EnergyLevel = userEnergyInfo.CurrentEnergy / (double) userEnergyInfo.MaximumEnergy;

                        // With 3 of 5 the countdown is shown; with 5 of 5 this is false and the
                        // method returns before any timer is created.
                        ShowNextEnergyBoostInfo = userEnergyInfo.CurrentEnergy < userEnergyInfo.MaximumEnergy;

                        if (!ShowNextEnergyBoostInfo)
                        {
                            // user has already the maximum energy, therefore an refill is not necessary
                            // the remaining time is not displayed
                            return;
                        }

                        // Without a refill time no countdown can be computed, so the error is
                        // logged and only the energy level set above is displayed.
                        if (!userEnergyInfo.NextAutomaticEnergyUpdate.HasValue)
                        {
                            Logger.Error("{0}.{1} for current user (id={2}) has no value", "UserEnergyInfo", "NextAutomaticEnergyUpdate", App.User.Id);
                            return;
                        }

                        var nextManualUpdateTimeStamp = userEnergyInfo.NextAutomaticEnergyUpdate.Value;
                        var now = userEnergyInfo.Now;

                        // Both timestamps come from the server response, so the countdown does not
                        // depend on the device clock; a refill time already passed is logged and
                        // no timer is started.
                        if (now > nextManualUpdateTimeStamp)
                        {
                            Logger.Error("{0} is in the past. Now:{1}, Next:{2}", "NextAutomaticEnergyUpdate", now, nextManualUpdateTimeStamp);
                            return;
                        }

                        RemainingTimeToRefillText1 = ResxHelper.Localize("EnergyRootTimeLeftToRefillText");

                        // Captured by the timer callback below and decremented there, so this
                        // local is the countdown's only state.
                        var remainingTimeToRefill = nextManualUpdateTimeStamp - now;

                        // Stopping the previous timer first keeps a reload from leaving two
                        // countdowns writing RemainingTimeToRefillText2.
                        _currentCountDownTimer?.Stop();

                        // executeOnStart is left false, so the first text appears after one second
                        // and shows the full span before it is decremented. Example: with 90
                        // seconds left the first tick shows the minute and 30-second parts, and
                        // the ninetieth tick shows 1 second, drops the span to 0, stops the timer
                        // and reloads. Seconds appear only while less than a day remains.
                        _currentCountDownTimer = new StoppableTimer(TimeSpan.FromSeconds(1), async () =>
                        {
                            RemainingTimeToRefillText2 =
                                GetRemainingTimeString(remainingTimeToRefill,
                                    addSeconds: remainingTimeToRefill.Days < 1);

                            remainingTimeToRefill -= TimeSpan.FromSeconds(1);

                            if (remainingTimeToRefill.TotalSeconds <= 0)
                            {
                                // Stopping before the reload keeps this timer from ticking again
                                // with a zero or negative span while LoadEnergyInfo installs its
                                // replacement; the callback is an Action, so the timer does not
                                // await this reload.
                                _currentCountDownTimer?.Stop();
                                await LoadEnergyInfo(false);
                            }
                        }, DeviceService);

                        _currentCountDownTimer.Start();
                    }
                    catch (Exception ex)
                    {
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            "Something went wrong loading energy info", ex);
                    }
                })
                .OnStartSynchronous(() =>
                {
                    HandleBusyIndicator(isRefreshRequested, true);
                })
                .OnFinallySynchronous(() =>
                {
                    HandleBusyIndicator(isRefreshRequested, false);
                })
                .FetchAsync();
        }

        /// <summary>
        /// Joins localized parts for days, hours, minutes and optionally seconds, each preceded by
        /// a space, so the result starts with a space and omits zero parts. Example: 1 day, 2
        /// hours, 0 minutes and 5 seconds with addSeconds false yields only the single-day part and
        /// the hours part, while a zero or negative span yields an empty string.
        /// </summary>
        private string GetRemainingTimeString(TimeSpan timeSpan, bool addSeconds)
        {
            var stringBuilder = new StringBuilder();

            // More than one day uses the plural key and exactly one the singular key, so at most
            // one of these two branches runs.
            if (timeSpan.Days > 1)
            {
                stringBuilder.Append(" ");
                stringBuilder.Append(ResxHelper.Localize("EnergyRootDaysLeftToRefillText", timeSpan));
            }

            if (timeSpan.Days == 1)
            {
                stringBuilder.Append(" ");
                stringBuilder.Append(ResxHelper.Localize("EnergyRootDayLeftToRefillText", timeSpan));
            }

            if (timeSpan.Hours > 0)
            {
                stringBuilder.Append(" ");
                stringBuilder.Append(ResxHelper.Localize("EnergyRootHoursLeftToRefillText", timeSpan));
            }

            if (timeSpan.Minutes > 0)
            {
                stringBuilder.Append(" ");
                stringBuilder.Append(ResxHelper.Localize("EnergyRootMinutesLeftToRefillText", timeSpan));
            }

            if (addSeconds && timeSpan.Seconds > 0)
            {
                stringBuilder.Append(" ");
                stringBuilder.Append(ResxHelper.Localize("EnergyRootSecondsLeftToRefillText", timeSpan));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// A refresh drives IsRefreshing and every other load drives IsBusy, so a refresh does not
        /// also raise the general busy state; either flag blocks RefreshCommand.
        /// </summary>
        private void HandleBusyIndicator(bool isRefreshRequested, bool isBusy)
        {
            if (isRefreshRequested)
            {
                IsRefreshing = isBusy;
            }
            else
            {
                IsBusy = isBusy;
            }
        }
    }
}
