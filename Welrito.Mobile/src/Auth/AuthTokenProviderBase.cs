/*
 * Builds the Bearer authorization header for REST calls from the persisted IdentityInfo. The token
 * is chosen by how the user signed in, and expired Facebook or Auth0 tokens are refreshed first.
 * Refreshed values are written back with PersistAsync, so the next call reads them. Subclasses
 * supply only the Auth0 refresh request.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Auth
{
	public abstract class AuthTokenProviderBase : ITokenProvider
	{
		private readonly IAuthManager _authManager;
		/// <summary>
		/// Only IsError, Error, AccessToken and ExpiresIn of the result are read.
		/// </summary>
		protected abstract Task<RefreshTokenResult> RefreshAuth0TokenAsync(string refreshToken);

		protected AuthTokenProviderBase(IAuthManager authManager)
		{
			_authManager = authManager;
		}

		/// <summary>
		/// Facebook tokens take precedence whenever they are present, then an Apple token, then an
		/// anonymous token without an Auth0 token pair; otherwise the Auth0 token pair is used.
		/// </summary>
		public async Task<AuthenticationHeaderValue> GetAuthenticationHeaderAsync(CancellationToken cancellationToken)
		{
			// IdentityInfo is read from the secure cache on every call, so changes persisted
			// elsewhere take effect on the next request.
			IdentityInfo identityInfo = await IdentityInfoUtil.FetchAsync();

			string authToken;
			if (identityInfo.FacebookAuthTokens != null)
			{
				authToken = await GetTaltatraFacebookAuthTokenAsync(identityInfo, cancellationToken);
			}
			else if (identityInfo.AppleAuthToken != null)
			{
				authToken = identityInfo.AppleAuthToken.Jwt;
			}
			else if (identityInfo.AuthTokens == null && identityInfo.AnonymousAuthToken != null)
			{
				authToken = identityInfo.AnonymousAuthToken.Jwt;
			}
			else
			{
				authToken = await GetAuth0AuthTokenAsync(identityInfo);
			}

			return new AuthenticationHeaderValue("Bearer", authToken);
		}

		/// <summary>
		/// When the JWT is past its expiry, the stored Facebook access token is exchanged for a new
		/// JWT. An expired or invalid token becomes RefreshTokenInvalid, any other error becomes
		/// RefreshTokenGeneral with the Facebook message, and a missing user becomes UserNotFound.
		/// </summary>
		private async Task<string> GetTaltatraFacebookAuthTokenAsync(
			IdentityInfo identityInfo, CancellationToken cancellationToken)
		{
			FacebookAuthTokens facebookAuthTokens = identityInfo.FacebookAuthTokens;
			// JwtExpiration is compared with UtcNow, so it must be stored in UTC.
			if (facebookAuthTokens.JwtExpiration < DateTime.UtcNow)
			{
				string facebookAccessToken = facebookAuthTokens.FacebookAccessToken;
				if (facebookAccessToken == null)
				{
					throw new TaltatraFacebookAuthException(AuthExceptionType.RefreshTokenNotFound);
				}

				FacebookAuthResult refreshResponse = await _authManager.ExecuteUsingUnauthenticatedHttpClient(
					async client => await
						client.GetFacebookUserAsync(facebookAuthTokens.FacebookAccessToken, cancellationToken));
				FacebookAuthError error = refreshResponse.Error;
				if (error != null)
				{
					if (error.TokenExpiredOrInvalid)
					{
						throw new TaltatraFacebookAuthException(AuthExceptionType.RefreshTokenInvalid);
					}

					throw new TaltatraFacebookAuthException(
						AuthExceptionType.RefreshTokenGeneral, error.FacebookErrorMessage);
				}

				if (refreshResponse.ConfigurationAndUser?.User == null)
				{
					throw new TaltatraFacebookAuthException(AuthExceptionType.UserNotFound);
				}

				facebookAuthTokens.Jwt = refreshResponse.Jwt;
				// If the response has no expiration, MinValue is stored, so the JWT counts as
				// expired and is refreshed again on the next call.
				facebookAuthTokens.JwtExpiration = refreshResponse.JwtExpiration?.UtcDateTime ?? DateTime.MinValue;

				identityInfo.FacebookAuthTokens = facebookAuthTokens;
				await identityInfo.PersistAsync();
			}

			return facebookAuthTokens.Jwt;
		}

		/// <summary>
		/// Refreshes the Auth0 access token when it has expired, then returns the current one. Only
		/// the access token and its expiry change; the refresh token stays the same.
		/// </summary>
		private async Task<string> GetAuth0AuthTokenAsync(IdentityInfo identityInfo)
		{
			AuthTokens authTokens = identityInfo.AuthTokens;
			if (authTokens.AccessTokenExpiration.CompareTo(DateTime.UtcNow) < 0)
			{
				// update refreshToken
				string refreshToken = authTokens.RefreshToken;
				if (refreshToken == null)
				{
					throw new Auth0AuthException(AuthExceptionType.RefreshTokenNotFound);
				}

				// since the access_token expired, a refresh of the token must be performed...
				RefreshTokenResult refreshResult = await RefreshAuth0TokenAsync(refreshToken);
				if (refreshResult.IsError)
				{
					try
					{
						// terrible server error or refresh token legitimately expired or truly invalid
						// => anyway we have not usable token pair an must do a completely new login...
						await IdentityInfoUtil.RemovePersistedInfoAsync();
					}
					finally
					{
						// The throw sits in finally, so the caller always gets an
						// Auth0AuthException, even if removing the persisted info threw. A
						// "Forbidden" error means RefreshTokenInvalid.
						if ("Forbidden".Equals(refreshResult.Error))
						{
							throw new Auth0AuthException(AuthExceptionType.RefreshTokenInvalid);
						}

						throw new Auth0AuthException(AuthExceptionType.RefreshTokenGeneral, refreshResult.Error);
					}
				}

				// new accesss_token and expiration-time
				authTokens.AccessToken = refreshResult.AccessToken;
				// Example: an ExpiresIn of 3600 makes the token expire one hour from now.
				authTokens.AccessTokenExpiration = DateTime.UtcNow.AddSeconds(refreshResult.ExpiresIn);

				// store it again in cache
				await identityInfo.PersistAsync();
			}

			return authTokens.AccessToken;
		}
	}
}
