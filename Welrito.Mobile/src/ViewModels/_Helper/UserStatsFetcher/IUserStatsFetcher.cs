/*
 * Declares fetching and discarding (Nuke) of user stats and playtime, and checks on daily and
 * weekly goals. It extends IDisposable, so its owner must dispose it.
 * NukeUserStatsAndPlaytimeAsync covers both in one call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.UserStats;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels._Helper.UserStatsFetcher
{
    public interface IUserStatsFetcher : IDisposable
    {
        Task<UserStats> GetUserStatsAsync(Guid userId, IHasUiHandlers handlers);

        Task<IReadOnlyList<PlaytimeModel>> GetPlaytimeAsync(IHasUiHandlers handlers);

        Task NukeUserStatsAsync(Guid userId, IHasUiHandlers handlers);

        Task NukePlaytimeAsync(IHasUiHandlers handlers);

        Task NukeUserStatsAndPlaytimeAsync(Guid userId, IHasUiHandlers handlers);

        /// <summary>
        /// Returns a nullable bool, so null is a third outcome besides true and false and callers
        /// must handle it separately.
        /// </summary>
        bool? IsDailyGoalJustReached();

        bool? IsWeeklyGoalJustReached();
    }
}
