using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.RestClient.Proxy
{
    public partial class TaltatraClient
    {

        /// <summary> For the given set of exerciseIds, it gives back if the exercises are accomplished by the current user and if so, when. Exceptions are given (when the user did accomplish an excercise) but not saved to the result list, hence the result list is not as long as the request list.  </summary>
        /// <param name="body"> The collection of exercises' ids to be checked.</param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <returns> A new <see cref="Response{T}"/> from the service that includes a list of  <see cref="ExerciseIdWithClientAccomplishment"/>.
        /// </returns>
        public async virtual Task<Response<IReadOnlyList<ExerciseIdWithClientAccomplishment>>> GetExerciseIdsWithAccomplishmentsAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default)
        {
            // The returned list may be shorter than the ids sent in, because the server leaves
            // failed entries out; match results by exercise id, not by position.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetExerciseIdsWithAccomplishments");
            scope.Start();
            try
            {
                var value = await RestClient.GetExerciseIdsWithAccomplishmentsAsync(body, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Takes a result from the current logged in user and stores it on the server. </summary>
        /// <param name="body"> The ExerciseResult. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>

        public async virtual Task<Response<ClientExerciseResultClientResultCreationResponse>> CreateExerciseResultAsync(ExerciseResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateExerciseResult");
            scope.Start();
            try
            {
                // A null body is rejected with ArgumentNullException before any request is made.
                var value = await RestClient.CreateExerciseResultAsync(body, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Returns a list of users with each having his UserName and Points, sorted by their points in descending order (i,e, the best user first). </summary>
        /// <param name="exerciseId"> The exercise identifier to get the leaderboard for. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <returns> A new <see cref="Response{T}"/> from the service that includes a list of  <see cref="LeaderboardEntry"/>.
        /// </returns>
        public async virtual Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForExerciseAsync(Guid exerciseId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForExercise");
            scope.Start();
            try
            {
                // Entries arrive best first, sorted by points in descending order, so the first
                // entry is the leader.
                var value = await RestClient.GetLeaderboardForExerciseAsync(exerciseId, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Asks whether multiple explanations have already been explained. </summary>
        /// <param name="body"> A list of explanationIds. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <returns> A new <see cref="Response{T}"/> from the service that includes a list of  <see cref="ExplanationIdWithFinishedInfo"/>.
        /// </returns>
        public async virtual Task<Response<IReadOnlyList<ExplanationIdWithFinishedInfo>>> GetExplanationIdsWithFinishedInfosAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetExplanationIdsWithFinishedInfos");
            scope.Start();
            try
            {
                // Results carry their explanation id, so they can be matched to the ids sent even
                // if the order differs.
                var value = await RestClient.GetExplanationIdsWithFinishedInfosAsync(body, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Mark an explanation as already done from the view side</summary>
        /// <param name="explanationId"> The explanation identifier from the result message. </param>
        /// <param name="operationId"> The result identifier to return only the results of the current operation (i.e not the history). </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>

        public async virtual Task<Response> CreateExplanationResultAsync(Guid explanationId, Guid? operationId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateExplanationResult");
            scope.Start();
            try
            {
                // A null operationId is passed on as is; when it is set, only the results of that
                // operation count rather than the whole history.
                var value = await RestClient.CreateExplanationResultAsync(explanationId, operationId, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
