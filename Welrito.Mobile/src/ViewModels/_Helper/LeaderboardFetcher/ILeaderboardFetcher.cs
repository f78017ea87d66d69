/*
 * Declares reads of leaderboards by id for challenge entries, general tracks, exercises, level
 * entries and whole challenges, plus three id-only calls for general tracks, challenge entries and
 * challenges. Each read takes the caller's UI handlers and a busy-indicator flag, and resolves to
 * a read-only list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher
{
    public interface ILeaderboardFetcher
    {
        /// <summary>
        /// Passing suppressActivityIndicator as true keeps the busy indicator hidden during the
        /// fetch.
        /// </summary>
        Task<IReadOnlyList<LeaderboardEntry>> GetChallengeEntryLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid entryId,
                                                                                bool suppressActivityIndicator);

        /// <summary>
        /// The Guid here is a general track id, the same id that NukeGeneralTrackLeaderboardAsync
        /// takes.
        /// </summary>
        Task<IReadOnlyList<LeaderboardEntry>> GetGeneralTrackLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid generalTrackId,
                                                                              bool suppressActivityIndicator);

        /// <summary>
        /// Drops the cached leaderboard for the track so the next read fetches again.
        /// </summary>
        Task<IReadOnlyList<LeaderboardEntry>> GetExerciseEntryLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid exerciseId,
                                                                               bool suppressActivityIndicator);

        Task<IReadOnlyList<LeaderboardEntry>> GetLevelEntryLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid levelEntryId,
                                                                            bool suppressActivityIndicator);

        /// <summary>
        /// Takes only the id, with no UI handlers or indicator flag, unlike the reads.
        /// </summary>
        Task NukeGeneralTrackLeaderboardAsync(Guid generalTrackId);

        Task NukeChallengeEntryLeaderboardCacheAsync(Guid entryId);

        /// <summary>
        /// The only read that yields ChallengeLeaderboardEntry items rather than LeaderboardEntry;
        /// NukeChallengeLeaderboardCacheAsync takes the same challenge id.
        /// </summary>
        Task<IReadOnlyList<ChallengeLeaderboardEntry>> GetChallengeLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid challengeId,
                                                                                    bool suppressActivityIndicator);

        Task NukeChallengeLeaderboardCacheAsync(Guid challengeId);
    }
}
