#nullable disable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
	public partial class TaltatraClient
	{
		/// <summary> Prepare the picture update of the user. </summary>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<PictureUrls>> PrepareUserPictureUpdateAsync(CancellationToken cancellationToken = default)
		{
			// Every public call follows one pattern: open a diagnostic scope named after the
			// operation, start it, await the rest call, and on any exception mark the scope failed
			// before rethrowing. Disposing the scope through the using declaration ends the span
			// on both success and failure.
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.PrepareUserPictureUpdate");
			scope.Start();
			try
			{
				// ConfigureAwait(false) keeps the continuation off the caller's synchronization
				// context, so a caller that blocks on the UI thread does not deadlock.
				return await RestClient.PrepareUserPictureUpdateAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				// Failed is recorded before the rethrow so the trace carries the exception while
				// the scope is still open; the using disposal then closes it.
				scope.Failed(e);
				// A bare throw keeps the original stack trace, so callers see the exception from
				// the rest layer unchanged.
				throw;
			}
		}

		/// <summary> Update the url of the picture of the user. </summary>
		/// <param name="userPictureUrl"> The user picture url. </param>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<User>> UpdateUserPictureUrlAsync(string userPictureUrl, CancellationToken cancellationToken = default)
		{
			// The url passed here is forwarded unchanged; this layer does no checking of its form.
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateUserPictureUrl");
			scope.Start();
			try
			{
				return await RestClient.UpdateUserPictureUrlAsync(userPictureUrl, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				scope.Failed(e);
				throw;
			}
		}

		/// <summary> Determines whether the user is premium. </summary>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<BoolHolder>> IsUserPremiumAsync(CancellationToken cancellationToken = default)
		{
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

		/// <summary> Search users by id or email address. </summary>
		/// <param name="searchTerm"> Contains an id or an email address. </param>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<IReadOnlyList<UserSearchResult>>> SearchUsersAsync(string searchTerm, CancellationToken cancellationToken = default)
		{
			// The search term goes straight through, so an empty or null term is handled only by
			// the rest layer and the service.
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SearchUsers");
			scope.Start();
			try
			{
				return await RestClient.SearchUsersAsync(searchTerm, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				scope.Failed(e);
				throw;
			}
		}

		/// <summary> Invalidates the Cache for the current user. </summary>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response> InvalidateUserCacheAsync(CancellationToken cancellationToken = default)
		{
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.InvalidateUserCache");
			scope.Start();
			try
			{
				return await RestClient.InvalidateUserCacheAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				scope.Failed(e);
				throw;
			}
		}

		/// <summary> Updates the HasNewsletter Flag for the current user. </summary>
		/// <param name="hasNewsletter"> The has Newsletter flag. </param>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<User>> UpdateHasNewsletterAsync(bool hasNewsletter, CancellationToken cancellationToken = default)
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

		/// <summary> Gets user Stats. </summary>
		/// <param name="userId"> id of the user. </param>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<UserStats>> GetUserStatsAsync(Guid userId, CancellationToken cancellationToken = default)
		{
			// The same scope pattern applies here: only the scope name and the forwarded arguments
			// differ between methods.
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

		/// <summary>
		/// Loads the played seconds for the last x days.
		/// Please bear in mind that days is 1 when &quot;today&quot; and 7 when &quot;last 7 days&quot;.
		/// The &quot;timeZoneId&quot; is expected to be in Windows format. For Windows-Developer it just can be left empty and it will be determined automatically.
		/// </summary>
		/// <param name="days"> Specifies the amount of days to be returned including the current day. </param>
		/// <param name="timeZoneId"> The timezone that is to be used for conversion of DateTimes. </param>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response<IReadOnlyList<int>>> GetPlayedSecondsOfLastDaysAsync(int days, string timeZoneId, CancellationToken cancellationToken = default)
		{
			// The days value counts the current day, so 1 means today only and 7 means today plus
			// the six days before. No range check is made here; zero or negative values are
			// forwarded as given.
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPlayedSecondsOfLastDays");
			scope.Start();
			try
			{
				// The time zone id is forwarded unchanged, and it may be empty as the summary
				// describes.
				return await RestClient.GetPlayedSecondsOfLastDaysAsync(days, timeZoneId, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				scope.Failed(e);
				throw;
			}
		}

		/// <summary> Creates a ticket in the zendesk customer suppport application. </summary>
		/// <param name="body"> The ticket data. </param>
		/// <param name="cancellationToken"> The cancellation token to use. </param>
		public async virtual Task<Response> CreateZendeskTicketAsync(ZendeskTicketCreationRequest body, CancellationToken cancellationToken = default)
		{
			using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateZendeskTicket");
			scope.Start();
			try
			{
				// The ticket body is passed through without a null check, so a null body reaches
				// the rest layer as is.
				return await RestClient.CreateZendeskTicketAsync(body, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				scope.Failed(e);
				throw;
			}
		}
	}
}
