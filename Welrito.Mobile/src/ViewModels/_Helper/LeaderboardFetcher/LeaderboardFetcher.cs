/*
 * Each public getter builds a cached request whose cache key is the class name, the getter's name
 * and the board's id, then passes it to FetchAsync. FetchAsync adds the default failure handling,
 * optionally drops the busy handling, and unwraps the result. The Nuke methods clear an entry by
 * the same three parts, so each must name the getter whose entry it clears. Because nameof is used
 * on both sides, renaming a getter changes both keys together. The exercise and level-entry boards
 * have no clearing method here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher
{
    /// <summary>
    /// Loads the leaderboards of challenges, challenge entries, songs, exercises and levels through cached requests,
    /// each cached under this class, the method and the id, so a Nuke call drops exactly one board.
    /// </summary>
    public class LeaderboardFetcher : ILeaderboardFetcher
    {
        private readonly IWebRequestManager _webRequestManager;

        public LeaderboardFetcher(IWebRequestManager webRequestManager)
        {
            _webRequestManager = webRequestManager;
        }

        /// <summary>
        /// Entry boards and other boards are cached apart even for the same Guid, because the
        /// getter name is part of the key.
        /// </summary>
        public Task<IReadOnlyList<LeaderboardEntry>> GetChallengeEntryLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid entryId, bool suppressActivityIndicator)
            => FetchAsync(hasUiHandlers, suppressActivityIndicator,
                _webRequestManager.FetchCached(hasUiHandlers,
                    (client, cancellationToken) => client.GetLeaderboardForChallengeEntryAsync(entryId, cancellationToken),
                    nameof(LeaderboardFetcher), nameof(GetChallengeEntryLeaderboardAsync), entryId));

        public Task<IReadOnlyList<LeaderboardEntry>> GetGeneralTrackLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid generalTrackId, bool suppressActivityIndicator)
            => FetchAsync(hasUiHandlers, suppressActivityIndicator,
                _webRequestManager.FetchCached(hasUiHandlers,
                    (client, cancellationToken) => client.GetLeaderboardForGeneralTrackAsync(generalTrackId, cancellationToken),
                    nameof(LeaderboardFetcher), nameof(GetGeneralTrackLeaderboardAsync), generalTrackId));

        public Task<IReadOnlyList<LeaderboardEntry>> GetExerciseEntryLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid exerciseId, bool suppressActivityIndicator)
            => FetchAsync(hasUiHandlers, suppressActivityIndicator,
                _webRequestManager.FetchCached(hasUiHandlers,
                    (client, cancellationToken) => client.GetLeaderboardForExerciseAsync(exerciseId, cancellationToken),
                    nameof(LeaderboardFetcher), nameof(GetExerciseEntryLeaderboardAsync), exerciseId));

        public Task<IReadOnlyList<LeaderboardEntry>> GetLevelEntryLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid levelEntryId, bool suppressActivityIndicator)
            => FetchAsync(hasUiHandlers, suppressActivityIndicator,
                _webRequestManager.FetchCached(hasUiHandlers,
                    (client, cancellationToken) => client.GetLeaderboardForLevelEntryAsync(levelEntryId, cancellationToken),
                    nameof(LeaderboardFetcher), nameof(GetLevelEntryLeaderboardAsync), levelEntryId));

        public Task<IReadOnlyList<ChallengeLeaderboardEntry>> GetChallengeLeaderboardAsync(IHasUiHandlers hasUiHandlers, Guid challengeId, bool suppressActivityIndicator)
            => FetchAsync(hasUiHandlers, suppressActivityIndicator,
                _webRequestManager.FetchCached(hasUiHandlers,
                    (client, cancellationToken) => client.GetLeaderboardForChallengeAsync(challengeId, cancellationToken),
                    nameof(LeaderboardFetcher), nameof(GetChallengeLeaderboardAsync), challengeId));

        /// <summary>
        /// Must pass the same class name, getter name and id as GetGeneralTrackLeaderboardAsync;
        /// otherwise it clears a different entry and the old board stays cached.
        /// </summary>
        public Task NukeGeneralTrackLeaderboardAsync(Guid generalTrackId)
            => _webRequestManager.ClearCacheAsync(nameof(LeaderboardFetcher), nameof(GetGeneralTrackLeaderboardAsync), generalTrackId);

        public Task NukeChallengeEntryLeaderboardCacheAsync(Guid entryId)
            => _webRequestManager.ClearCacheAsync(nameof(LeaderboardFetcher), nameof(GetChallengeEntryLeaderboardAsync), entryId);

        public Task NukeChallengeLeaderboardCacheAsync(Guid challengeId)
            => _webRequestManager.ClearCacheAsync(nameof(LeaderboardFetcher), nameof(GetChallengeLeaderboardAsync), challengeId);

        /// <summary>
        /// Shared by all five getters, so every board gets the same generic error text and log
        /// message.
        /// </summary>
        private static async Task<TResult> FetchAsync<TResult>(IHasUiHandlers hasUiHandlers, bool suppressActivityIndicator, IWebRequestHandler<TResult> handler)
            where TResult : class
        {
            // With suppressActivityIndicator set, the default busy handling is removed, but the
            // failure handlers added just before stay in place either way.
            handler = handler.WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading a leaderboard");
            if (suppressActivityIndicator)
                handler = handler.RemoveDefaultBusyHandling();
            // The handler variable is reassigned rather than changed in place, so the last
            // configured handler is the one fetched.
            return (await handler.FetchAsync().ConfigureAwait(false)).Value;
        }
    }
}
