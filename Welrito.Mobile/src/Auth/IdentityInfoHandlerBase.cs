/*
 * Keeps the app's login state in secure local storage and supplies the REST clients that talk to
 * the service. The constructor builds one set of client options carrying an app-headers policy and
 * uses it for an unauthenticated client, a bare pipeline and an authenticated client whose
 * credential calls GetTokenAsync. That callback loads the stored IdentityInfo, refreshes whichever
 * token type it holds once its JWT has expired, persists the result and returns the JWT as the
 * access token. An AuthException during refresh triggers removal of the stored login and is
 * rethrown, and every persist or removal rebuilds the authenticated client.
 */
namespace Welrito.Mobile.Auth
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Azure;
    using Azure.Core;
    using Azure.Core.Pipeline;
    using NLog;
    using Newtonsoft.Json.Linq;
    using Welrito.Common.NowProvider;
    using Welrito.Mobile.AppSettings;
    using Welrito.Mobile.Auth.Apple;
    using Welrito.Mobile.DisplayInformation;
    using Welrito.Mobile.Helper.CurrentInstrumentHelper;
    using Welrito.Mobile.MobileStorage;
    using Welrito.Mobile.RestClient;
    using Welrito.Mobile.RestClient.Proxy;
    using Welrito.Mobile.RestClient.Proxy.Models;

    /// <summary>
    /// Platform-specific subclasses implement GetAppVersion and GetPlatform, and all other login
    /// handling is shared here.
    /// </summary>
    public abstract class IdentityInfoHandlerBase : IIdentityInfoHandler
    {
        /// <summary>
        /// Single storage key for the whole IdentityInfo, so each persist replaces the previous
        /// login rather than adding a second one.
        /// </summary>
        private const string IDENTITY_INFO_KEY = "IdentityInfo";

        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IMobileStorageFactory _mobileStorageFactory;

        private readonly INowProvider _nowProvider;

        private readonly IAppSettingsProvider _appSettingsProvider;

        /// <summary>
        /// Service root read once from app settings and used by both clients, including every
        /// rebuilt authenticated client.
        /// </summary>
        private readonly Uri _baseUri;

        /// <summary>
        /// Shared by all clients and the bare pipeline, so each request goes through the
        /// app-headers policy added in the constructor.
        /// </summary>
        private readonly TaltatraClientOptions _clientOptions;

        /// <summary>
        /// Built once in the constructor and reused by each rebuilt authenticated client, so token
        /// lookup always goes through GetTokenAsync.
        /// </summary>
        private readonly TokenCredential _authenticatedCredential;

        /// <summary>
        /// Supplied by the platform subclass and handed to the app-headers policy as a method
        /// delegate, together with GetPlatform.
        /// </summary>
        protected abstract string GetAppVersion();

        protected abstract string GetPlatform();

        protected IdentityInfoHandlerBase(IMobileStorageFactory mobileStorageFactory, INowProvider nowProvider, ICurrentInstrumentHelper currentInstrumentHelper, IDisplayInformationProvider displayInformationProvider, IAppSettingsProvider appSettingsProvider)
        {
            this._mobileStorageFactory = mobileStorageFactory;
            this._nowProvider = nowProvider;
            this._appSettingsProvider = appSettingsProvider;
            // The Uri constructor throws if ServiceBaseUrl is not a valid absolute URI, so a bad
            // setting makes construction fail.
            this._baseUri = new Uri(appSettingsProvider.GetAppSettings().ServiceBaseUrl);

            // Taltatra Client Options
            var appHeadersPolicy = new AppHeadersPolicy(this.GetAppVersion, this.GetPlatform, this.GetAppStoreInstanceAppName, currentInstrumentHelper, displayInformationProvider, mobileStorageFactory);
            this._clientOptions = new CustomTaltatraClientOptions();
            // PerRetry places the policy inside the retry loop, so the app headers are applied
            // again on each retry attempt.
            this._clientOptions.AddPolicy(appHeadersPolicy, HttpPipelinePosition.PerRetry);

            // Unauthenticated Rest client
            var unauthenticatedCredential = DelegatedTokenCredential.Create((context, cancellationToken) => new AccessToken(string.Empty, DateTimeOffset.MaxValue));
            // The credential above yields an empty token with the maximum expiry, so this client
            // needs no login state; the token refresh calls below go through it.
            this.UnauthenticatedRestClient = new TaltatraClient(unauthenticatedCredential, this._baseUri, this._clientOptions);
            // A bare pipeline built from the same options, and so with the same app headers, but
            // with no credential added.
            this.UnauthenticatedHttpPipeline = HttpPipelineBuilder.Build(this._clientOptions);

            // Authenticated Rest client
            this._authenticatedCredential = DelegatedTokenCredential.Create((context, cancellationToken) => this.GetTokenAsync(context, cancellationToken).Result, this.GetTokenAsync);
            // The credential's synchronous path blocks on the result of GetTokenAsync, while
            // asynchronous callers get GetTokenAsync directly; the client itself is created in
            // ResetAuthenticatedClient.
            this.ResetAuthenticatedClient();
        }

        /// <summary>
        /// Replaces the authenticated client with a new instance over the same credential, base URI
        /// and options; it runs at construction and after each persist or removal, so later
        /// requests use a fresh client once the login changes.
        /// </summary>
        private void ResetAuthenticatedClient()
        {
            this.AuthenticatedRestClient = new TaltatraClient(this._authenticatedCredential, this._baseUri, this._clientOptions);
        }

        public TaltatraClient UnauthenticatedRestClient { get; }

        public TaltatraClient AuthenticatedRestClient { get; private set; }

        public HttpPipeline UnauthenticatedHttpPipeline { get; set; }

        /// <summary>
        /// Overwrites the stored login first and then rebuilds the authenticated client; each
        /// refresh branch below calls this after updating its token.
        /// </summary>
        public async Task PersistAsync(IdentityInfo identityInfo, CancellationToken cancellationToken = default)
        {
            await this._mobileStorageFactory.LocalSecureStorage.SetAsync(IDENTITY_INFO_KEY, identityInfo, cancellationToken: cancellationToken)
                .ConfigureAwait(false);
            this.ResetAuthenticatedClient();
        }

        /// <summary>
        /// Reads the stored login as it is, with no expiry check or refresh; callers treat null as
        /// not logged in.
        /// </summary>
        public async Task<IdentityInfo?> FetchAsync(CancellationToken cancellationToken = default)
        {
            return await this._mobileStorageFactory.LocalSecureStorage.GetAsync<IdentityInfo>(IDENTITY_INFO_KEY, cancellationToken: cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the stored login, rebuilds the authenticated client and returns the storage
        /// layer's removal result.
        /// </summary>
        public async Task<bool> RemovePersistedInfoAsync(CancellationToken cancellationToken = default)
        {
            var removeResult = await this._mobileStorageFactory.LocalSecureStorage.RemoveAsync(IDENTITY_INFO_KEY, cancellationToken);
            this.ResetAuthenticatedClient();
            return removeResult;
        }

        /// <summary>
        /// Returns null when nothing is stored; otherwise it returns the same instance after any
        /// needed refresh.
        /// </summary>
        public async Task<IdentityInfo?> GetIdentityInfoAsync(CancellationToken cancellationToken)
        {
            var identityInfo = await this.FetchAsync(cancellationToken).ConfigureAwait(false);

            if (identityInfo == null)
            {
                return null;
            }

            // Only AuthException and its subtypes lead to the logout; other failures such as
            // network errors propagate and leave the stored login in place.
            try
            {
                // further validations regarding user and FB availability are unnecessary, because they are done in the authentication api itself (server-side), and might
                // even crash the app on weak connections
                await this.RefreshIdentityInfoAsync(identityInfo, cancellationToken).ConfigureAwait(false);
                return identityInfo;
            }
            catch (AuthException authException)
            {
                await this.LogoutAndLogAsync(authException, identityInfo).ConfigureAwait(false);
                // Rethrown after the logout attempt so the caller still sees the original failure.
                throw;
            }
        }

        /// <summary>
        /// Uses only the stored data without refreshing, so an expired JWT still counts; the result
        /// is true only when a Facebook or Apple token object is stored.
        /// </summary>
        public async Task<bool> IsLoggedInNonAnonymouslyAsync(CancellationToken cancellationToken)
        {
            var identityInfo = await this.FetchAsync(cancellationToken).ConfigureAwait(false);

            if (identityInfo == null)
            {
                return false;
            }

            return identityInfo.FacebookAuthTokens != null || identityInfo.AppleAuthToken != null;
        }

        /// <summary>
        /// Checks the token types in the order Facebook, Apple, anonymous, passwordless, and
        /// refreshes the first one present only when its JWT expiry lies before the provider's
        /// current time. Example: with an expiry of 10:00 and a current time of 10:05 the token is
        /// refreshed, while an expiry of 10:10 leaves it untouched with no network call. If no
        /// branch matches, NoTokenFound is thrown as an AuthException, which GetIdentityInfoAsync
        /// turns into a logout.
        /// </summary>
        private async Task RefreshIdentityInfoAsync(IdentityInfo identityInfo, CancellationToken cancellationToken)
        {
            // The Facebook branch is chosen by the stored Facebook access token rather than the
            // JWT, because that access token is what gets sent to obtain a new JWT.
            if (identityInfo.FacebookAuthTokens?.FacebookAccessToken != null)
            {
                var facebookAuthTokens = identityInfo.FacebookAuthTokens;
                if (facebookAuthTokens.JwtExpiration < this._nowProvider.Now())
                {
                    if (facebookAuthTokens.FacebookAccessToken == null)
                    {
                        throw new TaltatraFacebookAuthException(AuthExceptionType.RefreshTokenNotFound);
                    }

                    // Sent through the unauthenticated client, since the JWT being replaced has
                    // already expired.
                    FacebookAuthResult identityResponse = await this.UnauthenticatedRestClient.GetFacebookUserAsync(facebookAuthTokens.FacebookAccessToken, cancellationToken).ConfigureAwait(false);

                    var error = identityResponse.Error;
                    // TokenExpiredOrInvalid maps to RefreshTokenInvalid, which LogoutAndLogAsync
                    // logs only as a warning; any other Facebook error carries its message in
                    // RefreshTokenGeneral.
                    if (error != null)
                    {
                        if (error.TokenExpiredOrInvalid)
                        {
                            throw new TaltatraFacebookAuthException(AuthExceptionType.RefreshTokenInvalid);
                        }

                        throw new TaltatraFacebookAuthException(AuthExceptionType.RefreshTokenGeneral, error.FacebookErrorMessage);
                    }

                    // A response without a user fails with UserNotFound instead of storing the
                    // returned JWT.
                    if (identityResponse.ConfigurationAndUser?.User == null)
                    {
                        throw new TaltatraFacebookAuthException(AuthExceptionType.UserNotFound);
                    }

                    facebookAuthTokens.Jwt = identityResponse.Jwt;
                    // A missing expiry becomes DateTime.MinValue, which is earlier than any
                    // current time, so the next call refreshes again.
                    facebookAuthTokens.JwtExpiration = identityResponse.JwtExpiration?.UtcDateTime ?? DateTime.MinValue;
                    // Assigning through the setter also clears any other token type on this
                    // instance before it is persisted.
                    identityInfo.FacebookAuthTokens = facebookAuthTokens;
                    await this.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);
                }
            }
            else

            if (identityInfo.AppleAuthToken?.Jwt != null)
            {
                var appleAuthToken = identityInfo.AppleAuthToken;
                if (appleAuthToken.JwtExpiration < this._nowProvider.Now())
                {
                    // The Apple refresh sends only the expired Apple JWT.
                    var appleRefreshResponse = await this.UnauthenticatedRestClient.RefreshAppleTokenAsync(appleAuthToken.Jwt).ConfigureAwait(false);

                    // A 401 ends the Apple session with Unauthenticated; any other status goes on
                    // to the content conversion below.
                    if (appleRefreshResponse.GetRawResponse().Status == 401)
                    {
                        throw new TaltatraAppleAuthException(AuthExceptionType.Unauthenticated);
                    }

                    AppleAuthResult appleRefreshResponseContent = appleRefreshResponse;
                    appleAuthToken.Jwt = appleRefreshResponseContent.Jwt;
                    // Unlike the Facebook branch, a missing expiry throws here instead of falling
                    // back to a default, and the NullReferenceException lies outside the
                    // AuthException catch in GetIdentityInfoAsync.
                    appleAuthToken.JwtExpiration = (appleRefreshResponseContent.JwtExpiration ?? throw new NullReferenceException("appleRefreshResponse.JwtExpiration")).DateTime;
                    identityInfo.AppleAuthToken = appleAuthToken;
                    await this.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);
                }
            }
            else
            if (identityInfo.AnonymousAuthToken?.Jwt != null)
            {
                var anonymousAuthToken = identityInfo.AnonymousAuthToken;
                if (anonymousAuthToken.JwtExpiration < this._nowProvider.Now())
                {
                    // Both the expired JWT and the anonymous refresh token are sent.
                    var refreshResponse = await this.UnauthenticatedRestClient.RefreshAnonymousJwtAsync(
                        anonymousAuthToken.Jwt,
                        anonymousAuthToken.AnonymousRefreshToken,
                        cancellationToken).ConfigureAwait(false);

                    if (refreshResponse.GetRawResponse().Status == 401)
                    {
                        throw new AnonymousAuthException(AuthExceptionType.Unauthenticated);
                    }

                    AnonymousAuthResult refreshResponseContent = refreshResponse;

                    anonymousAuthToken.Jwt = refreshResponseContent.Jwt;
                    // The response carries a new refresh token, which replaces the old one so the
                    // next refresh uses it.
                    anonymousAuthToken.AnonymousRefreshToken = refreshResponseContent.AnonymousRefreshToken;
                    anonymousAuthToken.JwtExpiration = (refreshResponseContent.JwtExpiration ?? throw new NullReferenceException("refreshResponse.JwtExpiration")).UtcDateTime;
                    identityInfo.AnonymousAuthToken = anonymousAuthToken;
                    await this.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);
                }
            }
            else

            if (identityInfo.PasswordlessAuthToken?.Jwt != null)
            {
                var passwordlessAuthToken = identityInfo.PasswordlessAuthToken;
                if (passwordlessAuthToken.JwtExpiration < this._nowProvider.Now())
                {
                    var refreshResponse = await this.UnauthenticatedRestClient.RefreshPasswordlessJwtAsync(
                        passwordlessAuthToken.Jwt,
                        passwordlessAuthToken.PasswordlessRefreshToken,
                        cancellationToken).ConfigureAwait(false);

                    if (refreshResponse.GetRawResponse().Status == 401)
                    {
                        throw new PasswordlessAuthException(AuthExceptionType.Unauthenticated);
                    }

                    PasswordlessAuthResult refreshResponseContent = refreshResponse;

                    passwordlessAuthToken.Jwt = refreshResponseContent.Jwt;
                    // As in the anonymous branch, the passwordless refresh token is replaced from
                    // the response.
                    passwordlessAuthToken.PasswordlessRefreshToken = refreshResponseContent.PasswordlessRefreshToken;
                    passwordlessAuthToken.JwtExpiration = (refreshResponseContent.JwtExpiration ?? throw new NullReferenceException("refreshResponse.JwtExpiration")).UtcDateTime;
                    identityInfo.PasswordlessAuthToken = passwordlessAuthToken;
                    await this.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);
                }
            }
            else
            {
                // Reached when no branch matched, for example when a Facebook token object is
                // stored without its access token and no other token type is set.
                throw new AuthException(AuthExceptionType.NoTokenFound);
            }
        }

        /// <summary>
        /// Removes the stored login, clears the app's current user and logs a snapshot of the
        /// identity; any failure in these steps is logged and swallowed, so the caller's rethrow of
        /// the original exception still happens.
        /// </summary>
        private async Task LogoutAndLogAsync(Exception exception, IdentityInfo? identityInfo)
        {
            try
            {
                await this.RemovePersistedInfoAsync().ConfigureAwait(false);

                await App.SetUserAsync(null).ConfigureAwait(false);

                // The snapshot records which token types were present, not the token values, as
                // compact JSON, and a null identity is logged as a fixed marker.
                var identityInfoString = identityInfo == null ? "noinfo" : JObject.FromObject(new
                {
                    identityInfo.Username,
                    identityInfo.Valid,
                    identityInfo.IsError,
                    identityInfo.ErrorMessage,
                    HasFacebookAuthTokens = identityInfo.FacebookAuthTokens != null,
                    HasAppleAuthToken = identityInfo.AppleAuthToken != null,
                    HasAnonymousAuthToken = identityInfo.AnonymousAuthToken != null,
                    HasPasswordlessAuthToken = identityInfo.PasswordlessAuthToken != null,
                }).ToString(Newtonsoft.Json.Formatting.None);

                // Example: a Facebook refresh token reported as expired or invalid is logged at
                // Warn, while every other exception, including the Apple, anonymous and
                // passwordless ones, is logged at Error.
                var logLevel = exception is TaltatraFacebookAuthException taltatraFacebookAuthException && taltatraFacebookAuthException.Type == AuthExceptionType.RefreshTokenInvalid
                    ? LogLevel.Warn
                    : LogLevel.Error;

                Logger.Log(logLevel, exception, "error when getting token for identity {0}", identityInfoString);
            }
            catch (Exception innerException)
            {
                Logger.Error(innerException, "error during LogoutAndLogAsync");
            }
        }

        /// <summary>
        /// Read from settings on each call rather than cached, and passed to the app-headers policy
        /// as a delegate.
        /// </summary>
        private string GetAppStoreInstanceAppName() => this._appSettingsProvider.GetAppSettings().AppStoreInstanceAppName;

        /// <summary>
        /// Runs when the authenticated client asks for a token: it refreshes through
        /// GetIdentityInfoAsync, which may persist and rebuild the authenticated client, and then
        /// returns the current JWT and its expiry.
        /// </summary>
        private async ValueTask<AccessToken> GetTokenAsync(TokenRequestContext context, CancellationToken cancellationToken)
        {
            var identityInfo = await this.GetIdentityInfoAsync(cancellationToken).ConfigureAwait(false);
            // Null here means nothing is stored, that is, a logout happened after the client was
            // created.
            if (identityInfo == null)
            {
                throw new AuthException(AuthExceptionType.Unauthenticated, "user seems to have logged out in the meantime");
            }

            string? accessToken;
            DateTimeOffset expiredAt;
            // Unlike the refresh order, passwordless is checked before anonymous here; only one
            // token object is expected because each IdentityInfo setter clears the others.
            if (identityInfo.FacebookAuthTokens != null)
            {
                accessToken = identityInfo.FacebookAuthTokens.Jwt;
                expiredAt = identityInfo.FacebookAuthTokens.JwtExpiration;
            }
            else

            if (identityInfo.AppleAuthToken != null)
            {
                accessToken = identityInfo.AppleAuthToken.Jwt;
                expiredAt = identityInfo.AppleAuthToken.JwtExpiration;
            }
            else

            if (identityInfo.PasswordlessAuthToken != null)
            {
                accessToken = identityInfo.PasswordlessAuthToken.Jwt;
                expiredAt = identityInfo.PasswordlessAuthToken.JwtExpiration;
            }
            else
            if (identityInfo.AnonymousAuthToken != null)
            {
                accessToken = identityInfo.AnonymousAuthToken.Jwt;
                expiredAt = identityInfo.AnonymousAuthToken.JwtExpiration;
            }
            else

            {
                throw new Exception("Token not found. This should never happen, because it should already by handled in AuthManagerBase");
            }

            // The DateTime expiry is converted implicitly to the DateTimeOffset that AccessToken
            // takes.
            return new AccessToken(accessToken, expiredAt);
        }
    }
}
