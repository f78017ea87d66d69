/*
 * Turns the Java-side Facebook login callbacks into an awaitable Task. Each callback completes one
 * shared TaskCompletionSource, and only the first completion counts, because the Try methods
 * ignore any later ones.
 */
using System.Threading;
using System.Threading.Tasks;
using Com.Taltatra.Facebookslim;
using Java.Lang;

namespace Welrito.Mobile.Droid.Auth
{
    public class FacebookLoginResultListenerDelegator
        : Java.Lang.Object
        , ILoginResultListener
    {
        private readonly TaskCompletionSource<ILoginResultSlim>
            _tcs = new();

        public Task<ILoginResultSlim> Task =>
            _tcs.Task;

        public FacebookLoginResultListenerDelegator(
            CancellationToken cancellationToken = default)
        {
            // If the token is already canceled, Register runs the callback at once, so Task starts
            // out canceled.
            cancellationToken.Register(
                () => _tcs.TrySetCanceled());
        }

        public void OnCanceled() =>
            _tcs.TrySetCanceled();

        public void OnError(Java.Lang.Exception exception) =>
            _tcs.TrySetException(exception);

        public void OnSuccess(ILoginResultSlim loginResult) =>
            _tcs.TrySetResult(loginResult);
    }
}
