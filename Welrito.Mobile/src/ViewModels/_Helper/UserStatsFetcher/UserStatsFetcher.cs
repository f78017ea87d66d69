/*
 * Loads user stats and daily playtime through cached web requests. Each kind is serialized by its
 * own AsyncMutex, so a fetch and a cache clear of the same kind never overlap. GetPlaytimeAsync
 * asks for this week's days plus six earlier weeks and dates each returned count back from today.
 * It then checks the daily and weekly goals and records "just reached" flags in local storage.
 * IsDailyGoalJustReached and IsWeeklyGoalJustReached read a true flag once and store false after
 * it, and return null for a flag from another day or week. Goal thresholds come from
 * App.Configuration, with defaults of 300 seconds and 3 days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Azure;
using NLog;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.UserStats;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.UserStatsFetcher
{
    public class UserStatsFetcher : IUserStatsFetcher
    {
        /// <summary>
        /// 7 × 6 = 42 days.
        /// </summary>
        private const int TotalDaysFor6Weeks = 7 /*days one week*/ * 6 /*weeks*/;
        private const string DailyGoalReachedKey = "DailyGoalReachedKey";
        private const string WeeklyGoalReachedKey = "WeeklyGoalReachedKey";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IWebRequestManager _webRequestManager;
        private readonly INowProvider _nowProvider;
        private readonly AsyncMutex _userStatsMutex;
        private readonly AsyncMutex _playtimeMutex;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        /// <summary>
        /// Used when the configuration gives no value: 5 × 60 = 300 seconds.
        /// </summary>
        private static int DailyGoalMissionInSeconds => App.Configuration?.DailyPlayTimeGoalInSeconds ?? (5/*minutes*/ * 60/*seconds*/);
        private static int WeeklyGoalMission => App.Configuration?.WeeklyGoalNumberOfDays ?? 3; // days per week

        public UserStatsFetcher(IWebRequestManager webRequestManager, INowProvider nowProvider, IMobileStorageFactory mobileStorageFactory)
        {
            _webRequestManager = webRequestManager;
            _nowProvider = nowProvider;
            _mobileStorageFactory = mobileStorageFactory;
            _userStatsMutex = new AsyncMutex();
            _playtimeMutex = new AsyncMutex();
        }
        public async Task<UserStats> GetUserStatsAsync(Guid userId, IHasUiHandlers handlers)
        {
            // The cache entry is keyed by class, method and userId, matching the key
            // NukeUserStatsAsync clears. Only the response's Value is returned.
            return (await _userStatsMutex.LockAsync(
                    () => _webRequestManager
                        .FetchCached(handlers, (client, cancellationToken) => client.GetUserStatsAsync(userId, cancellationToken), nameof(UserStatsFetcher), nameof(GetUserStatsAsync), userId)
                        .WithDefaultFailureHandlers(handlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading user stats")
                        .RemoveDefaultBusyHandling()
                        .FetchAsync(),
                    false,
                    handlers.RequestsCancellationToken)
                .ConfigureAwait(false))
                .Value;
        }


        public Task<IReadOnlyList<PlaytimeModel>> GetPlaytimeAsync(IHasUiHandlers handlers)
        {
            return _playtimeMutex.LockAsync(async () =>
                {
                    DateTime now = _nowProvider.Now().Date;
                    var daysThisWeek = DateTimeExtensions.HowLongTo(DayOfWeek.Monday, now);
                    // Example: a daysThisWeek of 3 requests 3 + 42 = 45 days.
                    var days = daysThisWeek + TotalDaysFor6Weeks;
                    IReadOnlyList<PlaytimeModel> playtimeModels = (await _webRequestManager
                            .FetchCached<IReadOnlyList<PlaytimeModel>>(handlers,
                                async (client, cancellationToken) =>
                                {
                                    var response = await client.GetPlayedSecondsOfLastDaysAsync(days, TimeZoneInfo.Local.Id, cancellationToken).ConfigureAwait(false);
                                    IReadOnlyList<int> value = response.Value;
                                    // A count mismatch is logged. Extra values are trimmed, but a
                                    // shorter list is kept as is. Because dates are still counted
                                    // back using days, the last value of a 44-item list for 45
                                    // days is dated yesterday.
                                    if (value.Count != days)
                                    {
                                        string message =
                                            $"GetPlayedSecondsOfLastDaysAsync should return {days} values, but it is return {value.Count} values";
                                        Logger.Error(new InvalidNumberOfDaysInStatsException(message), message);
                                        if (value.Count > days)
                                        {
                                            // Keeps the first values, which are the ones mapped to
                                            // the oldest dates.
                                            value = value.Take(days).ToList();
                                        }
                                    }

                                    var playtimeModels = new List<PlaytimeModel>();
                                    for (int i = 0; i < value.Count; i++)
                                    {
                                        int playtime = value[i];
                                        // The list runs oldest first. With days = 45, index 0 is
                                        // 44 days ago and index 44 is today.
                                        int pastDays = days - (i + 1);
                                        var date = now.Subtract(TimeSpan.FromDays(pastDays));
                                        playtimeModels.Add(new PlaytimeModel(date, playtime));
                                    }

                                    // The mapped list, not the raw seconds, is what the cache
                                    // entry holds under this class and method name, the key
                                    // NukePlaytimeAsync clears.
                                    return new CustomAzureResponse<IReadOnlyList<PlaytimeModel>>(playtimeModels);
                                }, nameof(UserStatsFetcher), nameof(GetPlaytimeAsync)).WithDefaultFailureHandlers(handlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading user goals")
                            .RemoveDefaultBusyHandling()
                            .FetchAsync().ConfigureAwait(false))
                        .Value;

                    // Both sides are midnight dates, so equality finds today's entry.
                    var todaysPlaytime = playtimeModels.FirstOrDefault(x => x.Date == now);
                    if (todaysPlaytime != null && todaysPlaytime.TotalPlaytimeInSeconds >= DailyGoalMissionInSeconds)
                    {
                        // Only a missing record for today is replaced with true, so the flag is
                        // raised at most once per day; this check leaves a pending true in place.
                        var previous = GetStorage().Get<GoalReachedModel>(DailyGoalReachedKey);
                        if (previous == null || previous.Date.Date != now)
                        {
                            SetDailyGoalJustReached(true);
                        }
                    }

                    var totalDaysInWeek = new List<PlaytimeModel>();
                    // The window covers daysThisWeek dates ending today. Example: 3 gives now-2,
                    // now-1 and now.
                    var currentWeekStartDate = now.Subtract(TimeSpan.FromDays(daysThisWeek - 1));
                    for (int i = 0; i < daysThisWeek; i++)
                    {
                        var date = currentWeekStartDate.AddDays(i).Date;
                        var model = playtimeModels.FirstOrDefault(x => x.Date == date);
                        if (model != null)
                        {
                            totalDaysInWeek.Add(model);
                        }
                    }

                    // Example with the defaults: days of 320, 0, 400 and 310 seconds give three
                    // days of at least 300 seconds, which meets the 3-day goal.
                    if (totalDaysInWeek.Count(x => x.TotalPlaytimeInSeconds >= DailyGoalMissionInSeconds) >= WeeklyGoalMission)
                    {
                        var previous = GetStorage().Get<GoalReachedModel>(WeeklyGoalReachedKey);
                        // The weekly record is dated now minus daysThisWeek, as
                        // SetWeeklyGoalJustReached stores it. A record for this week is therefore
                        // left alone, whether it is a pending true or an already read false.
                        if (previous == null || previous.Date.Date != now.Subtract(TimeSpan.FromDays(daysThisWeek)))
                        {
                            SetWeeklyGoalJustReached(true);
                        }
                    }

                    return playtimeModels;
                });
        }

        /// <summary>
        /// Runs under the user-stats mutex, so it cannot interleave with GetUserStatsAsync.
        /// </summary>
        public Task NukeUserStatsAsync(Guid userId, IHasUiHandlers handlers)
            => _userStatsMutex.LockAsync(() => _webRequestManager.ClearCacheAsync(nameof(UserStatsFetcher), nameof(GetUserStatsAsync), userId));

        public Task NukePlaytimeAsync(IHasUiHandlers handlers)
            => _playtimeMutex.LockAsync(() => _webRequestManager.ClearCacheAsync(nameof(UserStatsFetcher), nameof(GetPlaytimeAsync)));

        public Task NukeUserStatsAndPlaytimeAsync(Guid userId, IHasUiHandlers handlers)
        {
            // The two clears use separate mutexes, so they run concurrently.
            return Task.WhenAll(NukeUserStatsAsync(userId, handlers), NukePlaytimeAsync(handlers));
        }

        /// <summary>
        /// Returns null if there is no record dated today. A true is returned once and then stored
        /// as false, so later calls that day return false.
        /// </summary>
        public bool? IsDailyGoalJustReached()
        {
            var value = GetStorage().Get<GoalReachedModel>(DailyGoalReachedKey);
            DateTime now = _nowProvider.Now().Date;
            if (value == null || value.Date.Date != now)
            {
                return null;
            }

            var result = value.Value;
            if (result)
            {
                SetDailyGoalJustReached(false);
            }

            return result;
        }

        /// <summary>
        /// The record must be dated at the start of the current week, as computed here and in
        /// SetWeeklyGoalJustReached. Otherwise the result is null, and a true is returned only
        /// once.
        /// </summary>
        public bool? IsWeeklyGoalJustReached()
        {
            GoalReachedModel value = GetStorage().Get<GoalReachedModel>(WeeklyGoalReachedKey);
            DateTime now = _nowProvider.Now().Date;

            int daysThisWeek = DateTimeExtensions.HowLongTo(DayOfWeek.Monday, now);
            var startOfCurrentWeek = now.Subtract(TimeSpan.FromDays(daysThisWeek));

            if (value == null || value.Date.Date != startOfCurrentWeek)
            {
                return null;
            }

            var result = value.Value;
            if (result)
            {
                SetWeeklyGoalJustReached(false);
            }

            return result;
        }


        /// <summary>
        /// Stores the flag dated today, which is the date IsDailyGoalJustReached compares against.
        /// </summary>
        private void SetDailyGoalJustReached(bool value)
        {
            DateTime now = _nowProvider.Now().Date;
            var daily = new GoalReachedModel(now, value);
            GetStorage().Set(DailyGoalReachedKey, daily);
        }

        private void SetWeeklyGoalJustReached(bool value)
        {
            DateTime now = _nowProvider.Now().Date;
            int daysThisWeek = DateTimeExtensions.HowLongTo(DayOfWeek.Monday, now);
            var startOfCurrentWeek = now.Subtract(TimeSpan.FromDays(daysThisWeek));
            // Dating the record at the start of the week makes one record stand for the whole
            // week.
            var weekly = new GoalReachedModel(startOfCurrentWeek, value);
            GetStorage().Set(WeeklyGoalReachedKey, weekly);
        }

        private IMobileStorage GetStorage()
        {
            return _mobileStorageFactory.LocalStorage;
        }

        /// <summary>
        /// Disposes both mutexes. Any lock call made after this depends on how AsyncMutex handles
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            _userStatsMutex?.Dispose();
            _playtimeMutex?.Dispose();
        }
    }

    /// <summary>
    /// Raised only to log a mismatch between the requested and returned day counts.
    /// </summary>
    public class InvalidNumberOfDaysInStatsException : MessageOnlyException
    {
        public InvalidNumberOfDaysInStatsException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
