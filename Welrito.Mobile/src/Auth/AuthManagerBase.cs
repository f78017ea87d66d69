/*
 * Runs the app's Facebook and Apple sign-in flows, wraps its backend client calls, and logs the
 * user out, leaving only the platform Facebook login and permission request to subclasses.
 * Facebook sign-in has two stages: StartFacebookAuthAsync reads the profile and decides what to
 * ask the user, and FinishFacebookAuthAsync creates or updates the account. Apple sign-in creates
 * the session in StartAppleAuthAsync, and FinishAppleAuthAsync only records the newsletter answer.
 * Both flows persist an IdentityInfo through IdentityInfoHandler and then push the user to App and
 * the behavior tracker. Every client call here goes through a wrapper that logs the failure,
 * reports it to AppCenter Crashes and rethrows it.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using NLog;
using Welrito.Mobile.Api;
using Welrito.Mobile.Auth.Apple;
using Welrito.Mobile.FacebookApi;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Extensions;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Xamarin.Forms;

namespace Welrito.Mobile.Auth
{
    public abstract class AuthManagerBase : IAuthManager
    {
        /// <summary>
        /// Shared-storage key for the Apple newsletter answer. StartAppleAuthAsync reads it, where
        /// null means no answer is stored, and FinishAppleAuthAsync writes it.
        /// </summary>
        public const string AppleHasNewsletterStorageKey = "appleHasNewsletterStorageKey";
        /// <summary>
        /// Sender name passed to the behavior tracker with the anon_to_apple and anon_to_facebook
        /// events.
        /// </summary>
        private const string BehaviorTrackerSenderName = "AuthManager";
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IAdditionalFacebookTokenHandler _additionalFacebookTokenHandler;
        private readonly ITimeZoneProvider _timeZoneProvider;
        private readonly IAppleAuthManager _appleAuthManager;
        private readonly IBehaviorTracker _behaviorTracker;
        /// <summary>
        /// Supplies both the authenticated and the unauthenticated client, and fetches and persists
        /// the stored IdentityInfo; it is protected so subclasses can use it too.
        /// </summary>
        protected readonly IIdentityInfoHandler IdentityInfoHandler;

        /// <summary>
        /// StartFacebookAuthAsync treats a null token as an aborted login and returns null without
        /// calling the backend.
        /// </summary>
        protected abstract Task<string> AuthenticateUsingFacebookSdkAsync(CancellationToken cancellationToken);
        public abstract Task<FacebookPermissionsResult> RequestFacebookPermissionsAsync(string[] permissions, CancellationToken cancellationToken);

        protected AuthManagerBase(
            IBehaviorTracker behaviorTracker,
            IMobileStorageFactory mobileStorageFactory,
            IAdditionalFacebookTokenHandler additionalFacebookTokenHandler,
            IIdentityInfoHandler identityInfoHandler,
            ITimeZoneProvider timeZoneProvider,
            IAppleAuthManager appleAuthManager)
        {
            _behaviorTracker = behaviorTracker;
            _mobileStorageFactory = mobileStorageFactory;
            _additionalFacebookTokenHandler = additionalFacebookTokenHandler;
            IdentityInfoHandler = identityInfoHandler;
            _timeZoneProvider = timeZoneProvider;
            _appleAuthManager = appleAuthManager;
        }

        /// <summary>
        /// The extra parameters of the Auth0 login request: the API the access token is for.
        /// </summary>
        protected static object GetExtraOidcParameters()
        {
            return new { audience = App.Settings.Auth0Settings.Audience };
        }

        /// <summary>
        /// Returns a FacebookAuthData that the caller completes (custom email, newsletter choice)
        /// and then passes to FinishFacebookAuthAsync. It returns null when the SDK login yields no
        /// token.
        /// </summary>
        public async Task<FacebookAuthData> StartFacebookAuthAsync(CancellationToken cancellationToken)
        {
            var facebookAccessToken = await AuthenticateUsingFacebookSdkAsync(cancellationToken).ConfigureAwait(false);
            if (facebookAccessToken == null)
            {
                return null;
            }
            Response<FacebookUserInfoFacebookDelegationResult> responseFacebookResult =
                await ExecuteUsingUnauthenticatedHttpClient(client => client.GetMyFacebookUserInfoAsync(facebookAccessToken, cancellationToken))
                .ConfigureAwait(false);
            // The delegation result carries either Error or Result; an error becomes
            // FacebookDelegationErrorException before Result is read.
            if (responseFacebookResult.Value.Error != null)
            {
                throw new FacebookDelegationErrorException(responseFacebookResult.Value.Error);
            }
            var facebookData = responseFacebookResult.Value.Result;

            var loginResult = await ExecuteUsingUnauthenticatedHttpClient(client => client.GetFacebookUserAsync(facebookAccessToken, cancellationToken))
                .ConfigureAwait(false);
            string customEmail = null;
            bool requestEmail = false;
            bool requestNewsletterAndTerms = false;
            bool hasNewsletter=false;
            bool userExists;
            // An existing user gets no email or consent prompts and keeps the stored newsletter
            // flag. CustomEmail is prefilled only when that user's email is unverified, so the
            // finish step sends it again. A new user is always asked about newsletter and terms,
            // and for an email only when Facebook gave none. Example: no user and a null Facebook
            // email gives UserExists false, RequestEmail true, RequestNewsletterAndTerms true and
            // HasNewsletter false.
            if(loginResult.Value.ConfigurationAndUser?.User is User user)
            {
                userExists = true;
                requestEmail = false;
                requestNewsletterAndTerms = false;
                hasNewsletter = user.HasNewsletter;
                if (!user.EmailVerified)
                {
                    customEmail = user.Email;
                }
            }
            else
            {
                userExists = false;
                requestEmail = facebookData.Email == null;
                requestNewsletterAndTerms = true;
            }
            return new FacebookAuthData
            {
                CustomEmail = customEmail,
                FacebookAccessToken = facebookAccessToken,
                FacebookData = facebookData,
                HasNewsletter = hasNewsletter,
                RequestEmail = requestEmail,
                RequestNewsletterAndTerms = requestNewsletterAndTerms,
                UserExists = userExists
            };
        }

        /// <summary>
        /// Unlike the Facebook flow, this completes the backend sign-in and persists the session at
        /// once. It returns null when the native Apple sign-in returns no account.
        /// </summary>
        public async Task<AppleAuthData> StartAppleAuthAsync(CancellationToken cancellationToken)
        {
            var appleAccount = await _appleAuthManager.SignInAsync(cancellationToken).ConfigureAwait(false);
            if (appleAccount == null)
            {
                return null;
            }

            var identityInfo = await IdentityInfoHandler.FetchAsync(cancellationToken).ConfigureAwait(false);
            // The anonymous JWT, if any, is sent with the request. It also decides below whether
            // the anon_to_apple event is logged and whether App is told a logout is required.
            var anonymousJwt = identityInfo?.AnonymousAuthToken?.Jwt;
            var referrer = _mobileStorageFactory.LocalStorage.GetString("referrer");
            // Nullable: null means no answer is stored in shared storage. Null is sent as false,
            // but it makes RequestNewsletterAndTerms true in the result.
            var appleNewsletterAllowed = _mobileStorageFactory.SharedStorage.GetBool(AppleHasNewsletterStorageKey);
            var response = await ExecuteUsingUnauthenticatedHttpClient(client =>
            {
                // Read inside the lambda, so the zone is taken when the request is built.
                var currentTimeZone = _timeZoneProvider.Local.Id;
                return client.SignInWithAppleAsync(new AppleUserCreationRequest(
                    appleIdToken: appleAccount.IdToken,
                    appleAuthorizationCode: appleAccount.AuthorizationCode,
                    appleUserId: appleAccount.UserId,
                    appleRealUserStatus: appleAccount.RealUserStatus.ToString(),
                    newsletterAllowed: appleNewsletterAllowed ?? false,
                    iso639KeyLanguageCode: CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                    timeZone: currentTimeZone)
                {
                    Email = appleAccount.Email,
                    Name = appleAccount.Name,
                    AnonymousJwt = anonymousJwt,
                    Referrer = referrer,
                    Goal = null,
                    Experience = null,
                    InstrumentAvailableDuringOnboarding = null
                });
            }).ConfigureAwait(false);

            response.EnsureSuccessStatusCode();

            var authResult = response.Value;
            // A response without a user aborts the sign-in before any token is persisted.
            var user = authResult.ConfigurationAndUser?.User ?? throw new Exception("no user found during apple auth");

            // JwtExpiration is forced with !.Value, so a response without an expiry throws
            // InvalidOperationException here, before PersistAsync runs.
            var tokens = new IdentityInfo
            {
                Username = user.Email,
                UserInfo = UserInfo.FromUser(user),
                AppleAuthToken = new AppleAuthToken
                {
                    Jwt = authResult.Jwt,
                    JwtExpiration = authResult.JwtExpiration!.Value.UtcDateTime
                }
            };

            await IdentityInfoHandler.PersistAsync(tokens, cancellationToken).ConfigureAwait(false);

            // True only when an anonymous session existed before this sign-in.
            var logoutRequired = anonymousJwt != null;
            if (logoutRequired)
            {
                _behaviorTracker.LogEvent(BehaviorTrackerSenderName, "anon_to_apple");
            }
            await App.SetConfigurationAndUserResponseAsync(authResult.ConfigurationAndUser, logoutRequired).ConfigureAwait(false);
            await _behaviorTracker.SetUserAsync(user).ConfigureAwait(false);

            // RequestNewsletterAndTerms is true only when no answer was stored, for example on the
            // first Apple sign-in on this device. Once FinishAppleAuthAsync stores the answer,
            // later sign-ins skip the prompt.
            return new AppleAuthData
            {
                RequestNewsletterAndTerms = appleNewsletterAllowed == null
            };
        }

        public async Task FinishFacebookAuthAsync(FacebookAuthData facebookAuthData, CancellationToken cancellationToken)
        {
            // isCustom depends only on Facebook giving no email, while the address sent falls back
            // to CustomEmail. Example: a null Facebook email with a typed address gives isCustom
            // true and sends the typed address. With a Facebook email, isCustom is false and
            // CustomEmail is ignored.
            var isCustom = facebookAuthData.FacebookData.Email == null;
            
            var newEmail = facebookAuthData.FacebookData.Email ?? facebookAuthData.CustomEmail;
            var getMyFacebookNameResponse = await ExecuteUsingUnauthenticatedHttpClient(
                client => client.GetMyFacebookNameAsync(facebookAuthData.FacebookAccessToken, cancellationToken)
            ).ConfigureAwait(false);
            // Same delegation-error check as in StartFacebookAuthAsync, done before the name is
            // used.
            if (getMyFacebookNameResponse.Value.Error != null)
            {
                throw new FacebookDelegationErrorException(
                    getMyFacebookNameResponse.Value.Error);
            }
            var facebookName = getMyFacebookNameResponse.Value.Result;
            var identityInfo = await IdentityInfoHandler.FetchAsync(cancellationToken).ConfigureAwait(false);
            var anonymousJwt = identityInfo?.AnonymousAuthToken?.Jwt;
            var currentTimeZone = _timeZoneProvider.Local.Id;
            Response<FacebookAuthResult> response;
            // An existing account is sent only the token, email, name, language and time zone. A
            // new account also gets the picture, referrer, newsletter choice and anonymous JWT.
            if (facebookAuthData.UserExists)
            {
                response = await ExecuteUsingUnauthenticatedHttpClient(async client => await client.UpdateFacebookUserAsync(new FacebookUserUpdateRequest(
                    fbAccessToken: facebookAuthData.FacebookAccessToken,
                    isCustomEmail: isCustom,
                    iso639KeyLanguageCode: CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                    timeZone: currentTimeZone)
                {
                    NewEmail = newEmail,
                    FacebookName = facebookName
                }).ConfigureAwait(false)).ConfigureAwait(false);
            }
            else
            {
                // The same local-storage "referrer" entry that the Apple flow sends.
                var referrer = _mobileStorageFactory.LocalStorage.GetString("referrer");
                response = await ExecuteUsingUnauthenticatedHttpClient(async client => await client.CreateFacebookUserAsync(new FacebookUserCreationRequest(
                    fbAccessToken: facebookAuthData.FacebookAccessToken,
                    email: newEmail,
                    isCustomEmail: isCustom,
                    newsletterAllowed: facebookAuthData.HasNewsletter,
                    iso639KeyLanguageCode: CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                    timeZone: currentTimeZone)
                {
                    PictureUrl = facebookAuthData.FacebookData.PictureUrl,
                    Referrer = referrer,
                    FacebookName = facebookName,
                    AnonymousJwt = anonymousJwt,
                    Goal = null,
                    Experience = null,
                    InstrumentAvailableDuringOnboarding = null
                }).ConfigureAwait(false)).ConfigureAwait(false);
            }
           
            var authResult = response.Value;
            // A response without a user aborts before logging, persisting or updating App.
            var user = authResult.ConfigurationAndUser?.User ?? throw new Exception("no user found during facebook auth");

            var logoutRequired = anonymousJwt != null;
            if (logoutRequired)
            {
                _behaviorTracker.LogEvent(BehaviorTrackerSenderName, "anon_to_facebook");
            }

            // Unlike the Apple record, this also stores the Facebook access token next to the
            // backend JWT. A missing JwtExpiration throws at .Value before PersistAsync runs.
            var tokens = new IdentityInfo
            {
                Username = user.Email,
                UserInfo = UserInfo.FromUser(user),
                FacebookAuthTokens = new FacebookAuthTokens
                {
                    FacebookAccessToken = facebookAuthData.FacebookAccessToken,
                    Jwt = authResult.Jwt,
                    JwtExpiration = authResult.JwtExpiration!.Value.UtcDateTime
                }
            };

            await IdentityInfoHandler.PersistAsync(tokens, cancellationToken).ConfigureAwait(false);

            await App.SetConfigurationAndUserResponseAsync(authResult.ConfigurationAndUser, logoutRequired).ConfigureAwait(false);
            await _behaviorTracker.SetUserAsync(user).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs on the authenticated client, after StartAppleAuthAsync has persisted the Apple
        /// session.
        /// </summary>
        public async Task FinishAppleAuthAsync(AppleAuthData appleAuthData, CancellationToken cancellationToken)
        {
            var response = await GetFromServiceAsync(client => client.UpdateHasNewsletterAsync(appleAuthData.HasNewsletter))
                .ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var user = response.Value;

            // Stored only after the status check on the server update. The next
            // StartAppleAuthAsync then finds a value and stops asking.
            _mobileStorageFactory.SharedStorage.SetBool(AppleHasNewsletterStorageKey, appleAuthData.HasNewsletter);

            // The stored record is fetched and only UserInfo is replaced, so the Apple token saved
            // at sign-in is written back unchanged.
            var identityInfo = await IdentityInfoHandler.FetchAsync(cancellationToken).ConfigureAwait(false);
            identityInfo.UserInfo = UserInfo.FromUser(user);
            await IdentityInfoHandler.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);

            await App.SetUserAsync(user, false).ConfigureAwait(false);
            await _behaviorTracker.SetUserAsync(user).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Calls the authenticated client. A RequestFailedException is first offered to
        /// HandleHttpOperationException, which may replace it, and is otherwise rethrown with its
        /// stack. Only the first matching catch runs, so these exceptions are not logged here.
        /// </summary>
        public async Task<Response<T>> GetFromServiceAsync<T>(Func<TaltatraClient, Task<Response<T>>> asyncAction)
        {
            try
            {
                return await asyncAction(IdentityInfoHandler.AuthenticatedRestClient).ConfigureAwait(false);
            }
            catch(RequestFailedException httpOperationException)
            {
                HandleHttpOperationException(httpOperationException);
                throw;
            }
            catch(Exception exOuter)
            {
                LogRequestException(exOuter);
                throw;
            }
        }

        /// <summary>
        /// Same error handling as GetFromServiceAsync, for calls that return no value.
        /// </summary>
        public async Task ExecuteServiceAsync(Func<TaltatraClient, Task> asyncAction)
        {
            try
            {
                await asyncAction(IdentityInfoHandler.AuthenticatedRestClient).ConfigureAwait(false);
            }
            catch (RequestFailedException httpOperationException)
            {
                HandleHttpOperationException(httpOperationException);
                throw;
            }
            catch (Exception exOuter)
            {
                LogRequestException(exOuter);
                throw;
            }
        }

        /// <summary>
        /// Only a 426 (Upgrade Required) status whose exception data holds a
        /// "taltatra-appdownloadurl" entry becomes AppVersionOutdatedException, wrapping the
        /// original and carrying the URL. Example: a 426 without that entry, or any other status,
        /// returns here, and the caller rethrows the original exception.
        /// </summary>
        private void HandleHttpOperationException(RequestFailedException httpOperationException)
        {
            if (httpOperationException.Status == 426)
            {
                string appDownloadUrl = null;
                if (httpOperationException.Data.Contains("taltatra-appdownloadurl")) {
                    appDownloadUrl = httpOperationException.Data["taltatra-appdownloadurl"]?.ToString();
                }
                if (appDownloadUrl != null)
                {
                    throw new AppVersionOutdatedException(
                        httpOperationException,
                        appDownloadUrl);
                }
            }
        }

        /// <summary>
        /// Uses the unauthenticated client, so it does not depend on a stored session. A 426 here
        /// is logged and rethrown as is, not turned into AppVersionOutdatedException.
        /// </summary>
        public async Task<AppVersionCheckResponse> CheckAppVersionAsync(CancellationToken cancellationToken)
        {
            return (await ExecuteUsingUnauthenticatedHttpClient(client =>
                client.CheckAppVersionAsync(cancellationToken))).Value;
        }

        /// <summary>
        /// Unauthenticated calls get no 426 handling. Any exception is logged, reported and
        /// rethrown unchanged.
        /// </summary>
        public async Task<Response<T>> ExecuteUsingUnauthenticatedHttpClient<T>(Func<TaltatraClient, Task<Response<T>>> asyncAction)
        {
            try
            {
                return await asyncAction(IdentityInfoHandler.UnauthenticatedRestClient);
            }
            catch(Exception exOuter)
            {
                LogRequestException(exOuter);
                throw;
            }
        }

        /// <summary>
        /// Overload for calls whose Response has no typed value.
        /// </summary>
        public async Task<Response> ExecuteUsingUnauthenticatedHttpClient(Func<TaltatraClient, Task<Response>> asyncAction)
        {
            try
            {
                return await asyncAction(IdentityInfoHandler.UnauthenticatedRestClient);
            }
            catch(Exception exOuter)
            {
                LogRequestException(exOuter);
                throw;
            }
        }

        /// <summary>
        /// LogoutAsync calls this before removing the persisted identity. Any failure, including a
        /// 426 replaced by AppVersionOutdatedException, is logged and swallowed so the local logout
        /// still runs.
        /// </summary>
        private async Task RemoveCurrentUserFromDeviceAsync()
        {
            try
            {
                var deviceId = _mobileStorageFactory.DeviceId;
                await ExecuteServiceAsync(client => client.RemoveCurrentUserFromDeviceAsync(deviceId)).ConfigureAwait(false);
            }
            catch(Exception exOuter)
            {
                Logger.Error(exOuter, "error during RemoveCurrentUserFromDevice (logout), suppressing");
            }
        }
        
        /// <summary>
        /// Writes the exception to the NLog log and reports it to AppCenter Crashes as a handled
        /// error.
        /// </summary>
        private void LogRequestException(Exception exception)
        {
            Logger.Error(exception, "exception on http request");
            Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public Task<IdentityInfo> GetIdentityInfoAsync(CancellationToken cancellationToken)
        {
            return IdentityInfoHandler.GetIdentityInfoAsync(cancellationToken);
        }

        /// <summary>
        /// Virtual so platform subclasses can add their own steps. A failed server detach or
        /// property reset is swallowed, and App is given a null user at the end.
        /// </summary>
        public virtual async Task LogoutAsync(CancellationToken cancellationToken)
        {
            await RemoveCurrentUserFromDeviceAsync().ConfigureAwait(false);

            // Only cancellation is suppressed here. Any other failure removing the stored identity
            // or the extra Facebook token propagates and skips the property reset and the user
            // reset.
            try
            {
                await IdentityInfoHandler.RemovePersistedInfoAsync(cancellationToken)
                    .ConfigureAwait(false);
                await _additionalFacebookTokenHandler.RemovePersistedAdditionalFacebookTokenAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException e)
            {
                Logger.Warn(e, "the user has cancelled the operation, suppressing the error");
            }
            
            try
            {
                // Clearing only changes the in-memory dictionary. SavePropertiesAsync is needed to
                // write the empty set to storage.
                Application.Current.Properties.Clear();
                await Application.Current.SavePropertiesAsync().ConfigureAwait(false);
            }
            catch(Exception ex)
            {
                Logger.Error(ex, "failed to clear xamarin forms application properties, suppressing the error");
            }
            await App.SetUserAsync(null, false).ConfigureAwait(false);
        }
    }
}
