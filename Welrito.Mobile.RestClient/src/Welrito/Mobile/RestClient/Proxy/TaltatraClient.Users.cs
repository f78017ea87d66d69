using System;
using System.Collections.Generic;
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
        ///<summary> Gets a list of all available instruments </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientPublicInstrument>> GetInstruments(CancellationToken cancellationToken = default)
        {
            // The scope is declared with `using var`, so it is disposed when the method leaves by
            // either return or throw. Disposal closes the diagnostic span after the call has
            // finished.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetInstruments");
            // Start is called before the try block, so a span is always open by the time Failed
            // might be called on it.
            scope.Start();
            try
            {
                // The RestClient result is returned as it is, with no mapping or retry added at
                // this layer. Whatever the RestClient call throws reaches the catch block below.
                return RestClient.GetInstruments(cancellationToken);
            }
            catch (Exception e)
            {
                // This marks the span as failed with the exception before the exception leaves the
                // method. Without it, the span would close as a success even though the call
                // threw.
                scope.Failed(e);
                // A bare `throw` rethrows the same exception and keeps its original stack trace.
                // `throw e` would reset the trace to this line.
                throw;
            }
        }

        ///<summary> Gets an instrument by id </summary>
        /// <param name="instrumentId"> The instrumentId to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientPublicInstrument>> GetInstrumentByIdAsync(Guid instrumentId, CancellationToken cancellationToken = default)
        {
            // The async and sync overloads use the same scope name,
            // "TaltatraClient.GetInstrumentById". Traces therefore group both under one operation,
            // so if one name is renamed the other has to change with it.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetInstrumentById");
            scope.Start();
            try
            {
                // ConfigureAwait(false) lets the continuation run without returning to the
                // caller's synchronization context. This avoids deadlocks when a UI thread blocks
                // on the returned task.
                return await RestClient.GetInstrumentByIdAsync(instrumentId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The exception is recorded on the scope only. It is not wrapped, so callers see
                // the same exception type that RestClient raised.
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets an instrument by id </summary>
        /// <param name="instrumentId"> The instrumentId to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientPublicInstrument> GetInstrumentById(Guid instrumentId, CancellationToken cancellationToken = default)
        {
            // The scope name here must stay identical to the one in GetInstrumentByIdAsync, or
            // traces will split one operation into two names.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetInstrumentById");
            scope.Start();
            try
            {
                // The sync path calls the blocking RestClient method directly and never wraps the
                // async one, so no sync-over-async blocking happens here.
                return RestClient.GetInstrumentById(instrumentId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a public instrument by internal name </summary>
        /// <param name="instrumentInternalName"> The instrumentInternalName to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="instrumentInternalName"/> is null. </exception>
        public virtual async Task<Response<ClientPublicInstrument>> GetPublicInstrumentByInternalNameAsync(string instrumentInternalName, CancellationToken cancellationToken = default)
        {
            // This wrapper does not check instrumentInternalName for null. The call passes the
            // name through to RestClient unchanged.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicInstrumentByInternalName");
            scope.Start();
            try
            {
                // An ArgumentNullException raised inside the RestClient call still passes through
                // the catch block below, so it is also recorded on the span as a failure.
                return await RestClient.GetPublicInstrumentByInternalNameAsync(instrumentInternalName, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a public instrument by internal name </summary>
        /// <param name="instrumentInternalName"> The instrumentInternalName to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="instrumentInternalName"/> is null. </exception>
        public virtual Response<ClientPublicInstrument> GetPublicInstrumentByInternalName(string instrumentInternalName, CancellationToken cancellationToken = default)
        {
            // The scope name matches the async overload, so both overloads share one trace name.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicInstrumentByInternalName");
            scope.Start();
            try
            {
                return RestClient.GetPublicInstrumentByInternalName(instrumentInternalName, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a list of public songs for onboarding with rated share = 5 </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsAsync(CancellationToken cancellationToken = default)
        {
            // The scope names for the three onboarding lists differ only by suffix: none, "B" and
            // "C". The suffix is what keeps their traces apart.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongs");
            scope.Start();
            try
            {
                // The list comes back as IReadOnlyList, so callers cannot change it through this
                // type.
                return await RestClient.GetPublicOnboardingSongsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a list of public songs for onboarding with rated share = 5 </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientGeneralTrack>> GetPublicOnboardingSongs(CancellationToken cancellationToken = default)
        {
            // This is the same operation name as GetPublicOnboardingSongsAsync, kept in step with
            // it.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongs");
            scope.Start();
            try
            {
                return RestClient.GetPublicOnboardingSongs(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a list of public songs for onboarding with rated share = 5 </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsBAsync(CancellationToken cancellationToken = default)
        {
            // The "B" suffix in the scope name matches the method name. Copying a neighbouring
            // method without changing it would log these calls under the wrong operation.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongsB");
            scope.Start();
            try
            {
                // This calls the B endpoint on RestClient. Each onboarding variant maps one-to-one
                // to its own RestClient method.
                return await RestClient.GetPublicOnboardingSongsBAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a list of public songs for onboarding with rated share = 5 </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientGeneralTrack>> GetPublicOnboardingSongsB(CancellationToken cancellationToken = default)
        {
            // This scope name has to match GetPublicOnboardingSongsBAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongsB");
            scope.Start();
            try
            {
                return RestClient.GetPublicOnboardingSongsB(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a list of public songs for onboarding with rated share = 5 </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsCAsync(CancellationToken cancellationToken = default)
        {
            // The "C" suffix keeps this variant's traces apart from the plain and "B" lists.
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

        ///<summary> Gets a list of public songs for onboarding with rated share = 5 </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientGeneralTrack>> GetPublicOnboardingSongsC(CancellationToken cancellationToken = default)
        {
            // This scope name has to match GetPublicOnboardingSongsCAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicOnboardingSongsC");
            scope.Start();
            try
            {
                return RestClient.GetPublicOnboardingSongsC(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Suggests a user nickname that's still available. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<StringHolder>> SuggestNewUserNicknameAsync(CancellationToken cancellationToken = default)
        {
            // The method takes no input. Any suggested nickname comes only from the RestClient
            // response, wrapped in a StringHolder.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SuggestNewUserNickname");
            scope.Start();
            try
            {
                // A suggestion can be taken by someone else before the user saves it.
                // UpdateUserNickname remains the call that actually sets the name.
                return await RestClient.SuggestNewUserNicknameAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Suggests a user nickname that's still available. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<StringHolder> SuggestNewUserNickname(CancellationToken cancellationToken = default)
        {
            // This scope name matches the async overload.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SuggestNewUserNickname");
            scope.Start();
            try
            {
                return RestClient.SuggestNewUserNickname(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Creates a new anonymous user and returns a JSON Web Token (JWT) based on the schema defined for Auth0. </summary>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<AnonymousAuthResult>> CreateOrGetAnonymousUserAsync(AnonymousUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            // The method is named CreateOrGet, and the body is passed on unchanged. Calling it
            // again is handed to RestClient the same way as the first call.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateOrGetAnonymousUser");
            scope.Start();
            try
            {
                // The AnonymousAuthResult is returned to the caller as it is, and this class
                // stores no token from it. Keeping the credentials is left to the caller.
                return await RestClient.CreateOrGetAnonymousUserAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Creates a new anonymous user and returns a JSON Web Token (JWT) based on the schema defined for Auth0. </summary>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual Response<AnonymousAuthResult> CreateOrGetAnonymousUser(AnonymousUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            // This scope name matches CreateOrGetAnonymousUserAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateOrGetAnonymousUser");
            scope.Start();
            try
            {
                return RestClient.CreateOrGetAnonymousUser(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a new a JSON Web Token (JWT) based on the schema defined for Auth0 for an anonymous user created before. </summary>
        /// <param name="jwt"> The jwt to use. </param>
        /// <param name="anonymousRefreshToken"> The anonymousRefreshToken to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="jwt"/> or <paramref name="anonymousRefreshToken"/> is null. </exception>
        public virtual async Task<Response<AnonymousAuthResult>> RefreshAnonymousJwtAsync(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default)
        {
            // Both jwt and anonymousRefreshToken go to RestClient in this order. Swapping the two
            // string arguments compiles without error, because both are strings.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAnonymousJwt");
            scope.Start();
            try
            {
                // A refresh failure is recorded on the span and rethrown, so the caller decides
                // whether to sign in anonymously again.
                return await RestClient.RefreshAnonymousJwtAsync(jwt, anonymousRefreshToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Gets a new a JSON Web Token (JWT) based on the schema defined for Auth0 for an anonymous user created before. </summary>
        /// <param name="jwt"> The jwt to use. </param>
        /// <param name="anonymousRefreshToken"> The anonymousRefreshToken to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="jwt"/> or <paramref name="anonymousRefreshToken"/> is null. </exception>
        public virtual Response<AnonymousAuthResult> RefreshAnonymousJwt(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default)
        {
            // This scope name matches RefreshAnonymousJwtAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAnonymousJwt");
            scope.Start();
            try
            {
                return RestClient.RefreshAnonymousJwt(jwt, anonymousRefreshToken, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Creates a new Subscription inside the subscription service and the inventory. </summary>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response> CreateSubscriptionAsync(SubscriptionCreationRequest body, CancellationToken cancellationToken = default)
        {
            // The method returns a bare Response with no model. Success is read from the response
            // itself, not from a returned value.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateSubscription");
            scope.Start();
            try
            {
                // Cancelling through the token affects only this client call. Nothing here undoes
                // work that may already have been sent.
                return await RestClient.CreateSubscriptionAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Creates a new Subscription inside the subscription service and the inventory. </summary>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual Response CreateSubscription(SubscriptionCreationRequest body, CancellationToken cancellationToken = default)
        {
            // This scope name matches CreateSubscriptionAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateSubscription");
            scope.Start();
            try
            {
                return RestClient.CreateSubscription(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> InvalidateSubscriptionStateAsync(CancellationToken cancellationToken = default)
        {
            // This call takes no arguments, so RestClient alone determines which subscription
            // state is invalidated.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.InvalidateSubscriptionState");
            scope.Start();
            try
            {
                // Only a bare Response comes back. There is no body to check.
                return await RestClient.InvalidateSubscriptionStateAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response InvalidateSubscriptionState(CancellationToken cancellationToken = default)
        {
            // This scope name matches InvalidateSubscriptionStateAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.InvalidateSubscriptionState");
            scope.Start();
            try
            {
                return RestClient.InvalidateSubscriptionState(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Updates the user's nickname. </summary>
        /// <param name="userId"> The userId to use. </param>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<User>> UpdateUserNicknameAsync(Guid userId, StringHolder body, CancellationToken cancellationToken = default)
        {
            // The userId is a Guid value type, so only body can be null. The method passes both to
            // RestClient in the order given.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateUserNickname");
            scope.Start();
            try
            {
                // The updated User is returned, so callers can use it instead of fetching the user
                // again.
                return await RestClient.UpdateUserNicknameAsync(userId, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Updates the user's nickname. </summary>
        /// <param name="userId"> The userId to use. </param>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual Response<User> UpdateUserNickname(Guid userId, StringHolder body, CancellationToken cancellationToken = default)
        {
            // This scope name matches UpdateUserNicknameAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateUserNickname");
            scope.Start();
            try
            {
                return RestClient.UpdateUserNickname(userId, body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Returns if the specific nickname is already present or if none was given, indicates if no nickname is present yet. </summary>
        /// <param name="nickname"> The nickname to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> IsUserNicknamePresentAsync(string nickname = null, CancellationToken cancellationToken = default)
        {
            // The nickname defaults to null. A null value is passed through rather than rejected,
            // because per the summary, leaving the name out asks whether the user has any nickname
            // yet.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsUserNicknamePresent");
            scope.Start();
            try
            {
                // The answer comes back wrapped in a BoolHolder, not as a plain bool, so callers
                // read it from the holder's value.
                return await RestClient.IsUserNicknamePresentAsync(nickname, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Returns if the specific nickname is already present or if none was given, indicates if no nickname is present yet. </summary>
        /// <param name="nickname"> The nickname to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<BoolHolder> IsUserNicknamePresent(string nickname = null, CancellationToken cancellationToken = default)
        {
            // This scope name matches IsUserNicknamePresentAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsUserNicknamePresent");
            scope.Start();
            try
            {
                return RestClient.IsUserNicknamePresent(nickname, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Indicates if the user has a subscription valid for this moment </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<UserPremiumInfo>> GetUserPremiumInfoAsync(CancellationToken cancellationToken = default)
        {
            // The request carries no user id, so the result refers to whichever user RestClient is
            // acting for.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserPremiumInfo");
            scope.Start();
            try
            {
                // This returns UserPremiumInfo. IsUserPremium returns only a BoolHolder.
                return await RestClient.GetUserPremiumInfoAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Indicates if the user has a subscription valid for this moment </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<UserPremiumInfo> GetUserPremiumInfo(CancellationToken cancellationToken = default)
        {
            // This scope name matches GetUserPremiumInfoAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserPremiumInfo");
            scope.Start();
            try
            {
                return RestClient.GetUserPremiumInfo(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Indicates if the user has a subscription valid for this moment </summary>
        /// <param name="userId"> The userId to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<UserPremiumInfo>> GetUserPremiumInfoForUserAsync(Guid userId, CancellationToken cancellationToken = default)
        {
            // The "ForUser" variant takes an explicit userId, which keeps it apart from
            // GetUserPremiumInfo.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserPremiumInfoForUser");
            scope.Start();
            try
            {
                return await RestClient.GetUserPremiumInfoForUserAsync(userId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Indicates if the user has a subscription valid for this moment </summary>
        /// <param name="userId"> The userId to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<UserPremiumInfo> GetUserPremiumInfoForUser(Guid userId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserPremiumInfoForUser");
            scope.Start();
            try
            {
                // The userId is passed through without any check. Guid.Empty is sent as it is.
                return RestClient.GetUserPremiumInfoForUser(userId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Tries to look up the given users based on their facebook names. If no user is found, the `MissingUsers` list will contain the given `FellowshipRequest`. </summary>
        /// <param name="userFacebookName"> The userFacebookName to use. </param>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userFacebookName"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<User>>> GetUsersForFellowshipRequestsAsync(string userFacebookName, IEnumerable<FellowshipRequest> body, CancellationToken cancellationToken = default)
        {
            // The body is an IEnumerable and is passed through without being materialized here.
            // How many times it gets enumerated depends on RestClient.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUsersForFellowshipRequests");
            scope.Start();
            try
            {
                // Both userFacebookName and body are handed on in the same order they arrive. The
                // result is a read-only list of User.
                return await RestClient.GetUsersForFellowshipRequestsAsync(userFacebookName, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Tries to look up the given users based on their facebook names. If no user is found, the `MissingUsers` list will contain the given `FellowshipRequest`. </summary>
        /// <param name="userFacebookName"> The userFacebookName to use. </param>
        /// <param name="body"> The body to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userFacebookName"/> is null. </exception>
        public virtual Response<IReadOnlyList<User>> GetUsersForFellowshipRequests(string userFacebookName, IEnumerable<FellowshipRequest> body, CancellationToken cancellationToken = default)
        {
            // This scope name matches GetUsersForFellowshipRequestsAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUsersForFellowshipRequests");
            scope.Start();
            try
            {
                return RestClient.GetUsersForFellowshipRequests(userFacebookName, body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Updates the id of the facebook account that is linked to the auth0 user. </summary>
        /// <param name="userId"> The userId to use. </param>
        /// <param name="facebookAccessToken"> The facebookAccessToken to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<User>> UpdateFacebookIdForAuth0UserAsync(Guid userId, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            // The facebookAccessToken has no null check at this layer, and the summary lists no
            // ArgumentNullException for it.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateFacebookIdForAuth0User");
            scope.Start();
            try
            {
                // The User comes back after the link is updated, reflecting what RestClient
                // returns.
                return await RestClient.UpdateFacebookIdForAuth0UserAsync(userId, facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Updates the id of the facebook account that is linked to the auth0 user. </summary>
        /// <param name="userId"> The userId to use. </param>
        /// <param name="facebookAccessToken"> The facebookAccessToken to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<User> UpdateFacebookIdForAuth0User(Guid userId, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            // This scope name matches UpdateFacebookIdForAuth0UserAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateFacebookIdForAuth0User");
            scope.Start();
            try
            {
                return RestClient.UpdateFacebookIdForAuth0User(userId, facebookAccessToken, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Generates two upload urls (private and public) and gives them back. Use this method when the user wants to set a new picture. The user will then upload the picture to the returned url and hand the public url back via the `UpdateUserPictureUrl` method. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<PictureUrls>> PrepareUserPictureUpdateAsync(CancellationToken cancellationToken = default)
        {
            // This is the first of two steps. The public URL it returns is what gets passed to
            // UpdateUserPictureUrl after the upload.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.PrepareUserPictureUpdate");
            scope.Start();
            try
            {
                // This wrapper does not upload anything. It only returns the URLs in PictureUrls.
                return await RestClient.PrepareUserPictureUpdateAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Generates two upload urls (private and public) and gives them back. Use this method when the user wants to set a new picture. The user will then upload the picture to the returned url and hand the public url back via the `UpdateUserPictureUrl` method. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<PictureUrls> PrepareUserPictureUpdate(CancellationToken cancellationToken = default)
        {
            // This scope name matches PrepareUserPictureUpdateAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.PrepareUserPictureUpdate");
            scope.Start();
            try
            {
                return RestClient.PrepareUserPictureUpdate(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <param name="userPictureUrl"> The userPictureUrl to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userPictureUrl"/> is null. </exception>
        public virtual async Task<Response<User>> UpdateUserPictureUrlAsync(string userPictureUrl, CancellationToken cancellationToken = default)
        {
            // The second step of the picture flow. It expects the public URL from
            // PrepareUserPictureUpdate after the upload has finished.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateUserPictureUrl");
            scope.Start();
            try
            {
                // The URL is sent as a plain string, and this layer does not parse or validate it.
                return await RestClient.UpdateUserPictureUrlAsync(userPictureUrl, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <param name="userPictureUrl"> The userPictureUrl to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userPictureUrl"/> is null. </exception>
        public virtual Response<User> UpdateUserPictureUrl(string userPictureUrl, CancellationToken cancellationToken = default)
        {
            // This scope name matches UpdateUserPictureUrlAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateUserPictureUrl");
            scope.Start();
            try
            {
                return RestClient.UpdateUserPictureUrl(userPictureUrl, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Indicates if the user has a subscription valid for this moment </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> IsUserPremiumAsync(CancellationToken cancellationToken = default)
        {
            // This returns only a BoolHolder. Use GetUserPremiumInfo when more than yes or no is
            // needed.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsUserPremium");
            scope.Start();
            try
            {
                return await RestClient.IsUserPremiumAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Indicates if the user has a subscription valid for this moment </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<BoolHolder> IsUserPremium(CancellationToken cancellationToken = default)
        {
            // This scope name matches IsUserPremiumAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsUserPremium");
            scope.Start();
            try
            {
                return RestClient.IsUserPremium(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Tries to find the users by the specified search query. </summary>
        /// <param name="searchTerm"> The searchTerm to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="searchTerm"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<UserSearchResult>>> SearchUsersAsync(string searchTerm, CancellationToken cancellationToken = default)
        {
            // The searchTerm is passed on unchanged. This layer does not trim it or check its
            // length.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SearchUsers");
            scope.Start();
            try
            {
                // The result is a read-only list of UserSearchResult.
                return await RestClient.SearchUsersAsync(searchTerm, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Tries to find the users by the specified search query. </summary>
        /// <param name="searchTerm"> The searchTerm to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="searchTerm"/> is null. </exception>
        public virtual Response<IReadOnlyList<UserSearchResult>> SearchUsers(string searchTerm, CancellationToken cancellationToken = default)
        {
            // This scope name matches SearchUsersAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SearchUsers");
            scope.Start();
            try
            {
                return RestClient.SearchUsers(searchTerm, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Deletes the cache for the user. Use when a users information has changed. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> InvalidateUserCacheAsync(CancellationToken cancellationToken = default)
        {
            // Per the summary, call this after the user's information changes, so that later reads
            // do not return cached data.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.InvalidateUserCache");
            scope.Start();
            try
            {
                // Only a bare Response comes back. There is no body to check.
                return await RestClient.InvalidateUserCacheAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        ///<summary> Deletes the cache for the user. Use when a users information has changed. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response InvalidateUserCache(CancellationToken cancellationToken = default)
        {
            // This scope name matches InvalidateUserCacheAsync.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.InvalidateUserCache");
            scope.Start();
            try
            {
                return RestClient.InvalidateUserCache(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
