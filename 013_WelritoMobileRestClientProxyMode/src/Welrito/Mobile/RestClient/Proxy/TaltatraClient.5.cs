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

        /// <summary> Returns the configurations from the server determined by the bundle id that were calling it. It also returns the user, if the device is already assigned to a user </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public async virtual Task<Response<ConfigurationAndUserResponse>> GetConfigurationAndUserAsync(UserRequest body, CancellationToken cancellationToken = default)
        {
            // The scope name is the class and method name; every call in this class is traced
            // under one such name, so keep it in step if a method is renamed.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetConfigurationAndUser");
            scope.Start();

            try
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context,
                // which matters when a mobile UI thread awaits this call.
                var value = await RestClient.GetConfigurationAndUserAsync(body, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                // Marks the diagnostic scope as failed before the exception leaves, so the trace
                // records the error; the scope itself is still disposed by the using declaration.
                scope.Failed(e);
                // A bare throw keeps the original stack trace and exception type, so callers see
                // the same exception the rest client raised, including cancellation.
                throw;
            }
        }

        /// <summary>
        /// Assigns the given AppCenterId to the user that is logged into this device. Only one user may be asssociated
        /// with an AppCenterId, but a user may be associated with multiple AppCenterIds (e.g. he uses multiple devices).
        /// So after this call all tuples (AppCenterId, SomeoneElsesUserId) will be gone.
        /// </summary>
        /// <param name="appCenterId"> The identifier of the App Center. </param>
        /// <param name="iso639KeyLanguageCode">
        /// Each app, as a whole, is monolingual, but within the program, there may be a choice of languages.
        /// For example, during the first start, the user may choose the language.
        /// We don't support multiple languages for a specific deviceId, hence as soon as the appCenter
        /// is known to the TaltatraServer every calls will use this language.
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<ClientDevice>> AssignAppCenterIdToCurrentUserAsync(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            // The server keeps at most one user per AppCenterId, so this call detaches the id from
            // any other user before linking it to the current one.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.AssignAppCenterIdToCurrentUser");
            scope.Start();

            try
            {
                // The language code is not checked here; whatever is sent becomes the language the
                // server uses for every later call from this device.
                var value = await RestClient.AssignAppCenterIdToCurrentUserAsync(appCenterId, iso639KeyLanguageCode, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Removes the AppCenterId from the user that is logged into this device. This may happen when the user logs off.
        /// And, the deviceId will be associated to an anonymous user (who is not allowed to do any changes).
        /// </summary>
        /// <param name="appCenterId"> The identifier of the App Center. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response> RemoveCurrentUserFromDeviceAsync(Guid appCenterId, CancellationToken cancellationToken = default)
        {
            // After this call the device belongs to an anonymous user, so calls that change data
            // are expected to fail until a user is assigned again.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RemoveCurrentUserFromDevice");
            scope.Start();

            try
            {
                var value = await RestClient.RemoveCurrentUserFromDeviceAsync(appCenterId, cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Returns the maximum level of difficulty that the given user assigned to any MentalExerciseCategory (from level 0 to 12)
        /// if a user has not stated his preferences, it will return 0
        /// </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <returns> The maximum level of difficulty that the user assigned to any MentalExerciseCategory (from level 0 to 12).
        /// </returns>
        public async virtual Task<Response<IntHolder>> GetMaxLevelOfDifficultyCategoriesAsync(CancellationToken cancellationToken = default)
        {
            // The server answers 0 when the user has stated no preferences, so 0 does not tell "no
            // preference" apart from a real level 0.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMaxLevelOfDifficultyCategories");
            scope.Start();
            try
            {
                // The level comes back wrapped in an IntHolder and stays within 0 to 12 as the
                // server defines it.
                var value = await RestClient.GetMaxLevelOfDifficultyCategoriesAsync(cancellationToken).ConfigureAwait(false);
                return value;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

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
