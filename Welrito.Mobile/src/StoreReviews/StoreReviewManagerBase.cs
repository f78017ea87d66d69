/*
 * Decides when to prompt for a store review, and delegates the prompt and the store page to
 * platform subclasses. Each finished result adds its activity ID to a stored list until
 * NumberOfRequiredResults IDs exist. RequestReviewFromStoreAsync prompts only if three days have
 * passed since the last ask and, for result-triggered calls, enough results are stored. Asking
 * saves the current time, which starts a new three-day wait. Platform calls run through the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using NLog;
using Welrito.Common;
using Welrito.Common.GracefulExecution;
using Welrito.Common.NowProvider;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.StoreReviews;

public abstract class StoreReviewManagerBase : IStoreReviewManager
{
    private const string PlayedSongIdsKey = "PlayedSongIdsKey";
    /// <summary>
    /// This string is the name under which the date is stored, so changing it loses dates that were
    /// saved earlier.
    /// </summary>
    private const string LastDateAskedReviewStorageKey = "LastDateAsskedReviewStorageKey";
    private const int DaysValidForAskingReviewAgain = 3;
    private const int NumberOfRequiredResults = 1;

    private readonly IMobileStorage _localStorage;

    private readonly IBehaviorTracker _behaviorTracker;
    private readonly INowProvider _nowProvider;
    private readonly IGracefulExecutor _gracefulExecutor;
    private readonly IEnvironmentProvider _environmentProvider;
    private readonly IDispatcher _dispatcher;
    private readonly string _appId;
    
    protected abstract Task<bool> RequestReviewPlatformAsync();

    protected abstract Task OpenStoreReviewPagePlatformAsync(string appId);

    public StoreReviewManagerBase(
        IMobileStorageFactory mobileStorageFactory,
        IBehaviorTracker behaviorTracker,
        INowProvider nowProvider,
        IAppSettingsProvider appSettingsProvider,
        IGracefulExecutor gracefulExecutor,
        IEnvironmentProvider environmentProvider,
        IDispatcher dispatcher
    )
    {
        _behaviorTracker = behaviorTracker;
        _nowProvider = nowProvider;
        _gracefulExecutor = gracefulExecutor;
        _environmentProvider = environmentProvider;
        _dispatcher = dispatcher;

        _localStorage = mobileStorageFactory.LocalStorage;

        var appSettings = appSettingsProvider.GetAppSettings();
        // iOS uses the App Store ID and other platforms use the app identifier;
        // OpenStoreReviewPageAsync passes this value to the subclass.
        _appId = DeviceInfo.Platform == DevicePlatform.iOS
            ? appSettings.AppStoreIdIos
            : appSettings.AppIdentifier;
    }

    public void InsertResultForAskingReview(ResultModel resultModel)
    {
        if (!resultModel.FinishedSong)
        {
            return;
        }

        var playedSongIds = GetPlayedSongIds();

        var newResultTaskId = resultModel.ActivitiesEntryBaseModel.Id;
        // Duplicates are ignored, and the list stops growing at NumberOfRequiredResults, which is
        // 1, so only the first finished song is stored.
        if (playedSongIds.Contains(newResultTaskId) || playedSongIds.Count >= NumberOfRequiredResults)
        {
            return;
        }
        
        playedSongIds.Add(newResultTaskId);
        _localStorage.Set(PlayedSongIdsKey, playedSongIds);
    }

    public async Task RequestReviewFromStoreAsync(bool isTriggeredByResult)
    {
        if (!IsShowStoreReview(isTriggeredByResult))
        {
            return;
        }

        _behaviorTracker.LogEvent(nameof(StoreReviewManagerBase), "RequestReviewFromStore");

        try
        {
            // The event is tracked before the prompt runs. Errors from the platform prompt are
            // logged and not rethrown.
            await _dispatcher.DispatchAsync(RequestReviewPlatformAsync);
        }
        catch (Exception e)
        {
            Logger.Error(e, "CrossStoreReview.Current.RequestReview failed");
        }
    }

    public Task OpenStoreReviewPageAsync()
    {
        // Unlike RequestReviewFromStoreAsync, this method lets errors reach the caller.
        return _dispatcher.DispatchAsync(async () =>
        {
            await OpenStoreReviewPagePlatformAsync(_appId);
        });
    }

    private bool IsShowStoreReview(bool isTriggeredByResult)
    {
        var now = _nowProvider.Now();
        DateTime lastDateAskedReview = GetLastDateAskedReview();

        // With no stored date, DateTime.MinValue is used, so the first check passes. For example,
        // after an ask on day 10, asking is allowed again from day 13 at the same time of day.
        bool isAfterWaitingDuration = now >= lastDateAskedReview.AddDays(DaysValidForAskingReviewAgain);

        if (isTriggeredByResult && isAfterWaitingDuration)
        {
            // Result-triggered requests also need enough stored results; other requests skip this
            // check.
            isAfterWaitingDuration = GetPlayedSongIds().Count >= NumberOfRequiredResults;
        }

        if (isAfterWaitingDuration)
        {
            // The date is saved here, before the platform prompt runs, so a failed prompt still
            // starts a new wait.
            _localStorage.SetDateTime(LastDateAskedReviewStorageKey, now);
        }

        return isAfterWaitingDuration;
    }

    private IList<Guid> GetPlayedSongIds()
    {
        var playedSongIds = _localStorage.Get<IList<Guid>>(PlayedSongIdsKey);
        // When no list is stored, a new empty list is returned, which callers may fill and save.
        return playedSongIds ?? new List<Guid>();
    }

    private DateTime GetLastDateAskedReview()
    {
        var lastDateAskedReviewStorageKeyDateTime = _localStorage.GetDateTime(LastDateAskedReviewStorageKey);
        return lastDateAskedReviewStorageKeyDateTime ?? DateTime.MinValue;
    }

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
}
