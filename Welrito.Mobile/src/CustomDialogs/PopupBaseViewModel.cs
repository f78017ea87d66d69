/*
 * Gives a popup's view model a one-shot result: the first SetResult completes the AsyncAction
 * task, and the ActionOccurred flag turns every later call into a no-op that returns false.
 */
using System;
using System.Threading.Tasks;
using Welrito.Mobile.ViewModel;

namespace Welrito.Mobile.CustomDialogs
{
    [Obsolete("PopupBaseViewModel")]
    public abstract class PopupBaseViewModel<TResult> : BaseViewModel
    {
        private readonly TaskCompletionSource<TResult> _asyncActionCompletionSource = new TaskCompletionSource<TResult>();

        public Task<TResult> AsyncAction => _asyncActionCompletionSource.Task;

        public bool ActionOccurred
        {
            get => GetValue<bool>();
            protected set => SetValue(value);
        }

        protected bool SetResult(TResult result)
        {
            // Only the first result is delivered; a second call returns false and leaves the task
            // as it is.
            if (!ActionOccurred)
            {
                ActionOccurred = true;
                return _asyncActionCompletionSource.TrySetResult(result);
            }
            return false;
        }
    }
}
