using System;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// Every public call follows one pattern: open a named scope, forward to RestClient, and
        /// record any exception on the scope before rethrowing it. The methods are virtual, so a
        /// derived class can replace any single call.
        /// </summary>
        public virtual async Task<Response<System.Collections.Generic.IReadOnlyList<ClientAccomplishment>>> FindAllAccomplishmentsAsync(CancellationToken cancellationToken = default)
		{
			// The scope is disposed when the method exits, which ends the span only after the
			// awaited call has finished or failed, so its recorded duration covers the whole
			// request.
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.FindAllAccomplishments");
			scope.Start();
			try
            {
				// ConfigureAwait(false) lets the continuation run without returning to the
				// caller's synchronization context, which avoids deadlocks when a UI thread blocks
				// on the task.
				return await RestClient.FindAllAccomplishmentsAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
            {
				// A failure is recorded on the scope before it is rethrown, so the trace marks it
				// as failed while the caller still receives the same exception.
				scope.Failed(e);
				// A bare throw keeps the original stack trace; "throw e" would reset it to this
				// line.
				throw;
			}
		}


		public virtual async Task<Response<AppleAuthResult>> SignInWithAppleAsync(AppleUserCreationRequest body, CancellationToken cancellationToken = default)
		{
			// Exceptions thrown by RestClient while it builds or sends the request are caught here
			// as well, so those errors are recorded on the scope too.
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SignInWithApple");
			scope.Start();
			try
            {
				return await RestClient.SignInWithAppleAsync(body, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
            {
				scope.Failed(e);
				throw;
			}
		}



        public virtual async Task<Response<ClientFlatLesson>> GetLessonByIdAsync(Guid lessonId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLessonById");
            scope.Start();
            try
            {
                return await RestClient.GetLessonByIdAsync(lessonId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }





        /// <summary>
        /// The refresh request is a plain string body, unlike sign-in, which takes an
        /// AppleUserCreationRequest. Both calls return an AppleAuthResult.
        /// </summary>
        public virtual async Task<Response<AppleAuthResult>> RefreshAppleTokenAsync(string body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAppleToken");
            scope.Start();
            try
            {
                return await RestClient.RefreshAppleTokenAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        public virtual async Task<Response<ClientChallengeEntryResultClientResultCreationResponse>> CreateChallengeEntryResultAsync(ChallengeEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateChallengeEntryResult");
            scope.Start();
            try
            {
                return await RestClient.CreateChallengeEntryResultAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        public virtual async Task<Response<User>> UpdateHasNewsletterAsync(bool hasNewsletter, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateHasNewsletter");
            scope.Start();
            try
            {
                return await RestClient.UpdateHasNewsletterAsync(hasNewsletter, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        public virtual Response<User> UpdateHasNewsletter(bool hasNewsletter, CancellationToken cancellationToken = default)
        {
            // This uses the same scope name as UpdateHasNewsletterAsync, so traces from the sync
            // and async calls are grouped under one operation.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateHasNewsletter");
            scope.Start();
            try
            {
                return RestClient.UpdateHasNewsletter(hasNewsletter, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }



        public virtual async Task<Response<ClientAppStoreInstance>> GetMyAppStoreInstanceAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyAppStoreInstance");
            scope.Start();
            try
            {
                return await RestClient.GetMyAppStoreInstanceAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }


        public virtual async Task<Response<UserStats>> GetUserStatsAsync(Guid userId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserStats");
            scope.Start();
            try
            {
                return await RestClient.GetUserStatsAsync(userId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        public virtual Response<UserStats> GetUserStats(Guid userId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserStats");
            scope.Start();
            try
            {
                return RestClient.GetUserStats(userId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// campaignPathMarker may be null and is passed through to RestClient unchanged. The result
        /// is a read-only list whose items are themselves lists of nodes.
        /// </summary>
        public virtual async Task<Response<System.Collections.Generic.IReadOnlyList<System.Collections.Generic.IList<LearnPathNode>>>> GetMyLearnPathNodesAsync(string iso639Key, string? campaignPathMarker, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyLearnPathNodes");
            scope.Start();
            try
            {
                return await RestClient.GetMyLearnPathNodesAsync(iso639Key, campaignPathMarker, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// days and timeZoneId are forwarded without checks here, so any validation of a zero,
        /// negative or unknown value happens in RestClient or on the server.
        /// </summary>
        public virtual async Task<Response<System.Collections.Generic.IReadOnlyList<int>>> GetPlayedSecondsOfLastDaysAsync(int days, string timeZoneId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPlayedSecondsOfLastDays");
            scope.Start();
            try
            {
                return await RestClient.GetPlayedSecondsOfLastDaysAsync(days, timeZoneId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// This blocking variant calls RestClient's synchronous method directly rather than waiting
        /// on the async one, so it does not hold a thread while waiting on a task.
        /// </summary>
        public virtual Response<System.Collections.Generic.IReadOnlyList<int>> GetPlayedSecondsOfLastDays(int days, string timeZoneId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPlayedSecondsOfLastDays");
            scope.Start();
            try
            {
                return RestClient.GetPlayedSecondsOfLastDays(days, timeZoneId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }





        public virtual async Task<Response<AppVersionCheckResponse>> CheckAppVersionAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CheckAppVersion");
            scope.Start();
            try
            {
                return await RestClient.CheckAppVersionAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }


        /// <summary>
        /// This returns a bare Response with no typed body, so callers can only inspect the status
        /// and headers.
        /// </summary>
        public virtual async Task<Response> CreateZendeskTicketAsync(ZendeskTicketCreationRequest body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateZendeskTicket");
            scope.Start();
            try
            {
                return await RestClient.CreateZendeskTicketAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        public virtual Response CreateZendeskTicket(ZendeskTicketCreationRequest body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateZendeskTicket");
            scope.Start();
            try
            {
                return RestClient.CreateZendeskTicket(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }


    }
}
