// Stand-in for the Facebook login binding (Xamarin.Facebook, Xamarin.Facebook.Login). Logging in
// signs in a local test identity: the registered callbacks get a LoginResult with a local access
// token and the requested permissions granted, unless a test set LoginManager.NextLoginOutcome.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Xamarin.Facebook
{
    public class FacebookException : Java.Lang.RuntimeException
    {
        public FacebookException(string message)
            : base(message)
        {
        }
    }

    public interface IFacebookCallback : Android.Runtime.IJavaObject
    {
        void OnCancel();

        void OnError(FacebookException error);

        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new Login.CallbackManager();
    }

    public class AccessToken : Java.Lang.Object
    {
        public AccessToken(string token, string userId, ICollection<string> permissions)
        {
            Token = token;
            UserId = userId;
            Permissions = permissions;
        }

        public string Token { get; }

        public string UserId { get; }

        public ICollection<string> Permissions { get; }
    }
}

namespace Xamarin.Facebook.Login
{
    public enum LoginBehavior
    {
        NativeWithFallback = 0,
        NativeOnly = 1,
        WebOnly = 2,
    }

    public enum LoginOutcome
    {
        Success,
        Cancel,
        Error,
    }

    internal sealed class CallbackManager : ICallbackManager
    {
        /// <summary>
        /// Always false and nothing is dispatched from here, unlike the SDK, where this passes the
        /// login activity's result to the registered callbacks. In this stub,
        /// LogInWithReadPermissions calls them itself.
        /// </summary>
        public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
    }

    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken, ICollection<string> recentlyGrantedPermissions, ICollection<string> recentlyDeniedPermissions)
        {
            AccessToken = accessToken;
            RecentlyGrantedPermissions = recentlyGrantedPermissions;
            RecentlyDeniedPermissions = recentlyDeniedPermissions;
        }

        public AccessToken AccessToken { get; }

        public ICollection<string> RecentlyGrantedPermissions { get; }

        public ICollection<string> RecentlyDeniedPermissions { get; }
    }

    public class LoginManager : Java.Lang.Object
    {
        private static readonly Lazy<LoginManager> Default = new Lazy<LoginManager>(() => new LoginManager());
        private readonly List<IFacebookCallback> _callbacks = new List<IFacebookCallback>();

        public static LoginManager Instance => Default.Value;

        /// <summary>The local test identity's Facebook user id.</summary>
        public static string TestUserId { get; set; } = "1000000000000001";

        /// <summary>How the next login ends (for a test); afterwards logins succeed again.</summary>
        public static LoginOutcome? NextLoginOutcome { get; set; }

        public LoginBehavior LoginBehavior { get; private set; }

        public AccessToken CurrentAccessToken { get; private set; }

        public LoginManager SetLoginBehavior(LoginBehavior loginBehavior)
        {
            LoginBehavior = loginBehavior;
            return this;
        }

        /// <summary>
        /// The callback manager argument is ignored. Callbacks pile up on this shared manager
        /// instead of being bound to that manager as in the SDK.
        /// </summary>
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            lock (_callbacks)
            {
                _callbacks.Add(callback);
            }
        }

        public void LogOut() => CurrentAccessToken = null;

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions) =>
            LogInWithReadPermissions(activity, (IEnumerable<string>)permissions);

        public void LogInWithReadPermissions(Activity activity, IEnumerable<string> permissions)
        {
            var granted = (permissions ?? Enumerable.Empty<string>()).ToList();
            var outcome = NextLoginOutcome ?? LoginOutcome.Success;
            NextLoginOutcome = null;
            IFacebookCallback[] callbacks;
            lock (_callbacks)
            {
                callbacks = _callbacks.ToArray();
            }

            // No login screen opens, unlike the SDK. The callbacks run on a thread-pool thread
            // instead of arriving through the activity result on the main thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var callback in callbacks)
                {
                    switch (outcome)
                    {
                        case LoginOutcome.Cancel:
                            callback.OnCancel();
                            break;
                        case LoginOutcome.Error:
                            callback.OnError(new FacebookException("login failed"));
                            break;
                        default:
                            // "fb|<id>" is the form the server stand-in reads as that Facebook user.
                            CurrentAccessToken = new AccessToken("fb|" + TestUserId, TestUserId, granted);
                            callback.OnSuccess(new LoginResult(CurrentAccessToken, granted, new List<string>()));
                            break;
                    }
                }
            });
        }
    }
}
