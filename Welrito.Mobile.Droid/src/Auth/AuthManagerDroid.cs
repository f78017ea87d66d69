/*
 * Android sign-in, covering Auth0 login through the OIDC client and Facebook login and permission
 * requests through the Facebook SDK. A Facebook request spans an activity round trip, so each one
 * stores a TaskCompletionSource in a shared field and awaits it. Activity results passed to
 * ExecuteCallback reach the static callback manager, which reports to a redirector that completes
 * whichever source is current. Starting a new Facebook request fails any still-pending one. Auth0
 * login is split into preparing the start URL and processing the returned response, which is then
 * persisted.
 */
using Android.App;
using Android.Content;
using Auth0.OidcClient;
using IdentityModel.OidcClient;
using Java.Lang;
using NLog;
using Plugin.CurrentActivity;
using Prism.Ioc;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Api;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Auth.Apple;
using Welrito.Mobile.FacebookApi;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using IAuthorizeResult = Welrito.Mobile.Auth.IAuthInfo;
using Exception = System.Exception;
using LoginResult = Xamarin.Facebook.Login.LoginResult;
using Result = Android.App.Result;


namespace Welrito.Mobile.Droid.Auth
{
    public class AuthManagerDroid : AuthManagerBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static, so the callback manager that ExecuteCallback feeds is the same one every
        /// AuthManagerDroid registers its redirector with.
        /// </summary>
        private static readonly ICallbackManager CallbackManager = CallbackManagerFactory.Create();

        private readonly FacebookCallbackRedirector _facebookCallbackRedirector;

        private readonly INowProvider NowProvider;

        /// <summary>
        /// The pending Facebook request, replaced by each new login or permission request and
        /// completed by the redirector's callbacks; the TrySet calls do nothing once it has already
        /// completed.
        /// </summary>
        private TaskCompletionSource<LoginResult> _facebookCallbackCompletionSource;

        public AuthManagerDroid(IBehaviorTracker behaviorTracker, INowProvider nowProvider,
            IMobileStorageFactory mobileStorageFactory, IAdditionalFacebookTokenHandler additionalFacebookTokenHandler,
            IIdentityInfoHandler identityInfoHandler, ITimeZoneProvider timeZoneProvider,
            IAppleAuthManager appleAuthManager, IAdditionalUserInfosStorage additionalUserInfosStorage) : base(
            behaviorTracker, mobileStorageFactory, additionalFacebookTokenHandler, identityInfoHandler,
            timeZoneProvider, appleAuthManager)
        {
            NowProvider = nowProvider;

            // Completes whichever source is current when the SDK calls back; a success whose
            // result is not a LoginResult is ignored and leaves the request pending.
            _facebookCallbackRedirector = new FacebookCallbackRedirector(
                () => _facebookCallbackCompletionSource?.TrySetCanceled(),
                exception => _facebookCallbackCompletionSource?.TrySetException(exception),
                result =>
                {
                    if (result is LoginResult loginResult)
                    {
                        _facebookCallbackCompletionSource?.TrySetResult(loginResult);
                    }
                });

            LoginManager.Instance.RegisterCallback(CallbackManager, _facebookCallbackRedirector);
        }

        protected async Task<IAuthInfo> InternalPrepareAuthAsync(string additionalParameters,
            CancellationToken cancellationToken)
        {
            object extraParameters = GetExtraOidcParameters();


            var v = await Auth0ClientUtil.CreateClient().PrepareLoginAsync(extraParameters, cancellationToken)
                .ConfigureAwait(false);
            // additionalParameters is appended to the prepared start URL as given, with no
            // separator added.
            v.StartUrl += additionalParameters;

            return new AuthInfoDroid(v);
        }
        
        public async Task<IdentityInfo> ProcessAuth0Async(string data, IAuthInfo authInfo,
            CancellationToken cancellationToken)
        {
            // Precondition: authInfo must be the AuthInfoDroid made by InternalPrepareAuthAsync,
            // because its saved AuthState is passed to ProcessResponseAsync; any other type throws
            // InvalidCastException.
            AuthInfoDroid authInfoDroid = (AuthInfoDroid)authInfo;

            
            IdentityModel.OidcClient.LoginResult loginResult = await Auth0ClientUtil.CreateClient().ProcessResponseAsync(data,
                authInfoDroid.AuthState, (object) null, cancellationToken).ConfigureAwait(false);

            if (loginResult == null) return null;

            // The token lifetime is moved onto the local clock: authenticated at 10:00 with expiry
            // at 11:00 gives now plus one hour. If either timestamp is null the difference is
            // null, GetValueOrDefault yields zero, and the token counts as expiring now.
            DateTime expiration = NowProvider.Now() + (loginResult.AccessTokenExpiration - loginResult.AuthenticationTime).GetValueOrDefault();

            var identityInfo = new IdentityInfo
            {
                IsError = loginResult.IsError,
                ErrorMessage = loginResult.Error,
                AuthTokens =
                    new AuthTokens
                    {
                        AccessToken = loginResult.AccessToken,
                        AccessTokenExpiration = expiration,
                        RefreshToken = loginResult.RefreshToken
                    },
                UserInfo = loginResult.User == null ? null : UserInfo.FromClaims(loginResult.User.Claims)
            };

            // Persisted even when IsError is set, before it is returned.
            await IdentityInfoHandler.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);

            return identityInfo;
        }

        public override async Task<FacebookPermissionsResult> RequestFacebookPermissionsAsync(
            string[] permissions, CancellationToken cancellationToken)
        {
            // A newer request supersedes an unfinished one: the earlier awaiter gets this plain
            // Exception, which neither catch below handles, so it propagates to that caller.
            _facebookCallbackCompletionSource?.TrySetException(
                new Exception("login or permission request canceled through new permissino request"));

            _facebookCallbackCompletionSource = new TaskCompletionSource<LoginResult>();
            // Cancelling the token cancels the pending source, and the OperationCanceledException
            // catch turns that into a null result.
            cancellationToken.Register(() => _facebookCallbackCompletionSource?.TrySetCanceled());

            LoginManager.Instance.SetLoginBehavior(LoginBehavior.NativeWithFallback);
            LoginManager.Instance.LogInWithReadPermissions(CrossCurrentActivity.Current.Activity,
                permissions);

            try
            {
                var loginResult = await _facebookCallbackCompletionSource.Task.ConfigureAwait(false);
                
                return new FacebookPermissionsResult()
                {
                    AccessToken = loginResult.AccessToken.Token,
                    Granted = loginResult.RecentlyGrantedPermissions.ToList(),
                    Denied = loginResult.RecentlyDeniedPermissions.ToList()
                };
            }
            catch (OperationCanceledException)
            {
                // Null means canceled, either in the Facebook UI or through the token.
                return null;
            }
            catch (FacebookException ex)
            {
                // Wraps the SDK error together with the requested permission names.
                throw new Exception("error when requesting permissions: " + permissions.JoinString(", "),
                    ex);
            }
        }

        protected override async Task<string> AuthenticateUsingFacebookSdkAsync(CancellationToken cancellationToken)
        {
            // Clears the existing Facebook session first so the SDK does not reuse a previous
            // login.
            LoginManager.Instance.LogOut();

            _facebookCallbackCompletionSource?.TrySetException(
                new Exception("login canceled through new login"));

            // No cancellation token is hooked up here, so only the SDK's cancel callback or a
            // newer request ends the wait.
            _facebookCallbackCompletionSource = new TaskCompletionSource<LoginResult>();

            LoginManager.Instance.SetLoginBehavior(LoginBehavior.NativeWithFallback);
            LoginManager.Instance.LogInWithReadPermissions(CrossCurrentActivity.Current.Activity,
                new List<string> { "public_profile", "email" });

            try
            {
                var loginResult = await _facebookCallbackCompletionSource.Task.ConfigureAwait(false);
                return loginResult.AccessToken.Token;
            }
            catch (OperationCanceledException)
            {
                // A login the user cancels yields null instead of a token.
                return null;
            }
            catch (FacebookException ex)
            {
                var parserFacebookException = new ParsedFacebookException(ex);
                throw new AuthException(AuthExceptionType.FacebookAuthFailed, parserFacebookException);
            }
        }

        public override async Task LogoutAsync(CancellationToken cancellationToken)
        {
            // The base logout runs first, then the Facebook SDK session is cleared.
            await base.LogoutAsync(cancellationToken).ConfigureAwait(false);
            LoginManager.Instance.LogOut();
        }

        /// <summary>
        /// Must be given the activity result of the Facebook login flow; the callback manager
        /// dispatches it to the registered redirector, which completes the pending source.
        /// </summary>
        public static void ExecuteCallback(int requestCode, Result resultCode, Intent data)
        {
            CallbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }

        /// <summary>
        /// Bridges the Java IFacebookCallback interface to three managed delegates. The constructor
        /// takes Action&lt;object&gt; for success, and delegate contravariance lets it be stored as
        /// Action&lt;Java.Lang.Object&gt;.
        /// </summary>
        private class FacebookCallbackRedirector : Java.Lang.Object, IFacebookCallback
        {
            private readonly Action _cancelHandler;
            private readonly Action<FacebookException> _errorHandler;
            private readonly Action<Java.Lang.Object> _successHandler;

            public FacebookCallbackRedirector(Action cancelHandler, Action<FacebookException> errorHandler,
                Action<object> successHandler)
            {
                _cancelHandler = cancelHandler.CheckNonNull(nameof(cancelHandler));
                _errorHandler = errorHandler.CheckNonNull(nameof(errorHandler));
                _successHandler = successHandler.CheckNonNull(nameof(successHandler));
            }

            public void OnCancel()
            {
                _cancelHandler.Invoke();
            }

            public void OnError(FacebookException error)
            {
                _errorHandler.Invoke(error);
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                _successHandler.Invoke(result);
            }
        }
    }
}
