/*
 * Exposes user operations as pairs of async and blocking methods, each wrapping one RestClient
 * call in a diagnostic scope. Each method creates a scope named after its operation, starts it,
 * passes its arguments on unchanged and returns the RestClient response as is. If an exception is
 * thrown, the scope is marked failed and the exception is rethrown. The using declaration disposes
 * the scope when the method exits, on either path. Both variants of an operation share one scope
 * name, so they are traced as the same operation.
 */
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
        /// Sends the newsletter flag through RestClient and returns the User response it produces,
        /// so the caller sees the updated user as the service reports it.
        /// </summary>
        public virtual async Task<Response<User>> UpdateHasNewsletterAsync(bool hasNewsletter, CancellationToken cancellationToken = default)
        {
            // The using declaration disposes the scope only when the method exits, which here is
            // after the awaited call has completed or thrown.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateHasNewsletter");
            scope.Start();
            try
            {
                // ConfigureAwait(false) lets the continuation run without returning to the
                // caller's captured synchronization context.
                return await RestClient.UpdateHasNewsletterAsync(hasNewsletter, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Failed records the exception on the scope before the scope is disposed, so the
                // operation is reported as failed rather than completed.
                scope.Failed(e);
                // A bare throw rethrows the same exception and keeps its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Blocking counterpart of UpdateHasNewsletterAsync, with the same scope name and the same
        /// failure handling.
        /// </summary>
        public virtual Response<User> UpdateHasNewsletter(bool hasNewsletter, CancellationToken cancellationToken = default)
        {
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




        /// <summary>
        /// Fetches the statistics for userId. Any Guid, including Guid.Empty, is forwarded without
        /// a check here, so any rejection comes from RestClient.
        /// </summary>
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
        /// Forwards days and timeZoneId without checks. A zero or negative count, or an unknown
        /// zone, is rejected only if RestClient rejects it, and that exception passes through after
        /// being recorded on the scope.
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






        /// <summary>
        /// Forwards body as is and returns a Response with no deserialized model, so callers can
        /// read only its status, headers and raw content.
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
