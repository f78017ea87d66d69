/*
 * Decides when to show the store's in-app review prompt, and opens the store review page. Finished
 * songs are recorded by id in local storage, up to three distinct ids. RequestReviewFromStoreAsync
 * prompts only when a month has passed since the last prompt and, for requests triggered by a
 * result, when three songs are recorded. The prompt date is saved as soon as the check passes. The
 * app id is the App Store id on iOS and the app identifier elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog;
using Plugin.StoreReview;
using Welrito.Common.GracefulExecution;
using Welrito.Common.Loggers;
using Welrito.Common.NowProvider;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.StoreReviews
{
    public class StoreReviewManager : IStoreReviewManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// These key strings must stay as they are, or stored song history and prompt dates are no
        /// longer found.
        /// </summary>
        private const string PlayedSongIdsKey = "PlayedSongIdsKey";
        private const string LastDateAskedReviewStorageKey = "LastDateAsskedReviewStorageKey";
        /// <summary>
        /// Used with AddMonths, so the next prompt is allowed from the same day number of the next
        /// month, clamped to that month's last day.
        /// </summary>
        private const int MonthsValidForAskingReviewAgain = 1;
        private const int NumberOfRequiredResults = 3;

        private readonly IMobileStorage _localStorage;
        private readonly IBehaviorTracker _behaviorTracker;
        private readonly INowProvider _nowProvider;
        private readonly IGracefulExecutor _gracefulExecutor;

        private readonly string _appId;

        public StoreReviewManager(IMobileStorageFactory mobileStorageFactory,
            IBehaviorTracker behaviorTracker, INowProvider nowProvider, IAppSettingsProvider appSettingsProvider,
            IGracefulExecutor gracefulExecutor)
        {
            _behaviorTracker = behaviorTracker;
            _nowProvider = nowProvider;
            _gracefulExecutor = gracefulExecutor;

            _localStorage = mobileStorageFactory.LocalStorage;

            var appSettings = appSettingsProvider.GetAppSettings();
            _appId = DeviceInfo.Platform == DevicePlatform.iOS ? appSettings.AppStoreIdIos : appSettings.AppIdentifier;
        }

        public void InsertResultForAskingReview(ResultModel resultModel)
        {
            // Only finished songs count toward the review threshold.
            if (!resultModel.FinishedSong)
            {
                return;
            }

            var playedSongIds = GetPlayedSongIds();
            Guid songId = resultModel.ActivitiesEntryBaseModel.Id;

            // Replaying a song already stored does not count it twice.
            if (playedSongIds.Contains(songId))
            {
                return;
            }

            // Once three ids are stored the list stops growing and is not cleared here. After
            // that, result-triggered checks depend only on the one-month interval.
            if (playedSongIds.Count >= NumberOfRequiredResults)
            {
                return;
            }
            
            playedSongIds.Add(songId);
            _localStorage.Set(PlayedSongIdsKey, playedSongIds);
        }

        public async Task RequestReviewFromStoreAsync(bool isTriggeredByResult)
        {
            // IsShowStoreReview also saves now as the last prompt date when it returns true, so
            // passing the check counts as asking even if the store call below fails.
            if (!IsShowStoreReview(isTriggeredByResult))
            {
                return;
            }
            
            _behaviorTracker.LogEvent(nameof(StoreReviewManager), "RequestReviewFromStore");

            try
            {
                // The plugin call runs on the main thread; its exceptions are logged here and not
                // rethrown.
                await MainThread.InvokeOnMainThreadAsync(() => CrossStoreReview.Current.RequestReview(false));
            }
            catch (Exception e)
            {
                Logger.Error(e, "CrossStoreReview.Current.RequestReview failed");
            }
        }

        public void OpenStoreReviewPage()
        {
            // On Android the review page is opened through the plugin inside the graceful
            // executor, and then the Play Store details page for _appId is launched as well. The
            // main-thread task is not awaited, so this method returns before either step runs.
            if (Device.RuntimePlatform == Device.Android)
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    _gracefulExecutor.ExecuteGracefully(() =>
                    {
                        CrossStoreReview.Current.OpenStoreReviewPage(_appId);
                    }, (exception, _, __) =>
                    {
                        throw new Exception("Could not open android google play beta app review page", exception);
                    }, "opening the in-app review page");

                    await Launcher.OpenAsync($"https://play.google.com/store/apps/details?id={_appId}");
                });
            }
            else
            {
                CrossStoreReview.Current.OpenStoreReviewPage(_appId);
            }
        }
    
        private bool IsShowStoreReview(bool isTriggeredByResult)
        {
            DateTime now = _nowProvider.Now();
            DateTime lastDateAskedReview = GetLastDateAskedReview();
            // With no stored date, DateTime.MinValue plus one month is used, so the first check
            // passes the interval test.
            bool isShowStoreReview = now >= lastDateAskedReview.AddMonths(MonthsValidForAskingReviewAgain);

            // Explicit requests skip the song count and need only the interval.
            if (isTriggeredByResult && isShowStoreReview)
            {
                isShowStoreReview = GetPlayedSongIds().Count >= NumberOfRequiredResults;
            }

            if (isShowStoreReview)
            {
                // Saved only when the check passes, so a check that fails does not restart the
                // one-month wait.
                _localStorage.SetDateTime(LastDateAskedReviewStorageKey, now);
            }

            return isShowStoreReview;
        }

        private IList<Guid> GetPlayedSongIds()
        {
            var playedSongIds = _localStorage.Get<IList<Guid>>(PlayedSongIdsKey);
            
            // A null stored value is treated as no songs played.
            return playedSongIds ?? new List<Guid>();
        }
        
        private DateTime GetLastDateAskedReview()
        {
            var lastDateAskedReview = _localStorage.GetDateTime(LastDateAskedReviewStorageKey);
            return lastDateAskedReview ?? DateTime.MinValue;
        }
    }
}
