#nullable disable

using System;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
    public partial class TaltatraClient
    {
        /// <summary> Some user-curated "staff picked" instruments. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<System.Collections.Generic.IReadOnlyList<ClientPublicInstrument>>> GetInstrumentsAsync(CancellationToken cancellationToken = default)
        {
            // Every public method follows this pattern: open a diagnostic scope named after the
            // operation, await the inner RestClient call, and on any exception mark the scope
            // failed before rethrowing. The scope name string is what tracing shows, so keep it in
            // step if the method is renamed.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetInstruments");
            // Start must come before the call so the span covers the whole request; the using
            // declaration disposes the scope on every exit path, ending the span whether the call
            // returns or throws.
            scope.Start();
            try
            {
                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context, so a mobile UI thread blocking on this task does not deadlock.
                return await RestClient.GetInstrumentsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Failed only records the exception on the span; it does not swallow it, so
                // callers still see the original failure, including cancellation.
                scope.Failed(e);
                // A bare throw keeps the original stack trace; throw e would reset it to this
                // frame.
                throw;
            }
        }

        /// <summary> Gets the instrument with the passed instrument id. </summary>
        /// <param name="instrumentId"> Instrument UUID. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<ClientPublicInstrument>> GetInstrumentByIdAsync(Guid instrumentId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetInstrumentById");
            scope.Start();
            try
            {
                return await RestClient.GetInstrumentByIdAsync(instrumentId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the instrument with the passed instrument name. </summary>
        /// <param name="instrumentInternalName"> Instrument Internal name. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="instrumentInternalName"/> is null. </exception>
        public async virtual Task<Response<ClientPublicInstrument>> GetPublicInstrumentByInternalNameAsync(string instrumentInternalName, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicInstrumentByInternalName");
            scope.Start();
            try
            {
                // A null name is not checked here; the documented ArgumentNullException comes from
                // the inner call and is recorded on the scope before reaching the caller.
                return await RestClient.GetPublicInstrumentByInternalNameAsync(instrumentInternalName, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets Onboarding Songs A. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<System.Collections.Generic.IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongs");
            scope.Start();
            try
            {
                // The A, B and C onboarding variants differ only in which inner endpoint they call
                // and the scope name they trace under, so each shows up as a separate operation.
                return await RestClient.GetPublicOnboardingSongsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets Onboarding Songs B. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<System.Collections.Generic.IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsBAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongsB");
            scope.Start();
            try
            {
                return await RestClient.GetPublicOnboardingSongsBAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets Onboarding Songs C. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<System.Collections.Generic.IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsCAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongsC");
            scope.Start();
            try
            {
                return await RestClient.GetPublicOnboardingSongsCAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets a new Nickname. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async virtual Task<Response<StringHolder>> SuggestNewUserNicknameAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SuggestNewUserNickname");
            scope.Start();
            try
            {
                return await RestClient.SuggestNewUserNicknameAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }


        /// <summary>
        /// Checks if given jwt&apos;s AnonymousUserId maps to an existing anonymous user. 
        /// If it doesn&apos;t, creates a new anonymous user with given AnonymousUserId in jwt and returns the same token.
        /// If new user creation is not successful or an error occurs in the process, creates a new AnonymousUserId and associated record, sets its DeviceId with the given deviceId then returns generated anonymous auth data.
        /// </summary>
        /// <param name="body"> Anonymous account creation request body. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public async virtual Task<Response<AnonymousAuthResult>> CreateOrGetAnonymousUserAsync(AnonymousUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            // The inner call may answer with the same token or with freshly generated anonymous
            // auth data, so callers should store whatever AnonymousAuthResult comes back rather
            // than keep the token they sent.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateOrGetAnonymousUser");
            scope.Start();
            try
            {
                // A null body is rejected by the inner call, and that exception is recorded on the
                // scope like any other failure.
                return await RestClient.CreateOrGetAnonymousUserAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Refreshes anonymous JWT. </summary>
        /// <param name="jwt"> Taltatra Authorization JWT. </param>
        /// <param name="anonymousRefreshToken"> Anonymous refresh token. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="jwt"/> or <paramref name="anonymousRefreshToken"/> is null. </exception>
        public async virtual Task<Response<AnonymousAuthResult>> RefreshAnonymousAccessTokenAsync(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAnonymousAccessToken");
            scope.Start();
            try
            {
                // Both the current jwt and the refresh token are passed through unchanged; a null
                // in either surfaces as ArgumentNullException from the inner call after the scope
                // has started.
                return await RestClient.RefreshAnonymousAccessTokenAsync(jwt, anonymousRefreshToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
