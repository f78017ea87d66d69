// Stand-in for the Google Play services Tasks binding: a Task completes once with a result, an
// exception or a cancellation, and calls the listeners added for that outcome (later listeners
// of a finished task are called at once). Android.Gms.Extensions lets it be awaited.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Runtime;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener : IJavaObject
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener : IJavaObject
    {
        void OnFailure(Java.Lang.Exception e);
    }

    public interface IOnCanceledListener : IJavaObject
    {
        void OnCanceled();
    }

    public class Task : Java.Lang.Object
    {
        private readonly object _gate = new object();
        private readonly List<Action> _pending = new List<Action>();

        public bool IsComplete { get; private set; }

        public bool IsCanceled { get; private set; }

        public bool IsSuccessful => IsComplete && !IsCanceled && Exception == null;

        /// <summary>
        /// Before completion, after a failure or after cancellation, this reads null. Play
        /// services' getResult throws in those cases instead.
        /// </summary>
        public Java.Lang.Object Result { get; private set; }

        public Java.Lang.Exception Exception { get; private set; }

        public static Task FromResult(Java.Lang.Object result)
        {
            var task = new Task();
            task.SetResult(result);
            return task;
        }

        public void SetResult(Java.Lang.Object result) => Complete(() => Result = result);

        public void SetException(Java.Lang.Exception exception) => Complete(() => Exception = exception);

        public void SetCanceled() => Complete(() => IsCanceled = true);

        /// <summary>
        /// The activity argument is ignored. Listeners run synchronously, either on the thread that
        /// completes the task or, for a task that is already finished, on the thread that adds
        /// them. Play services calls them on the main thread and removes activity-scoped listeners
        /// when that activity stops.
        /// </summary>
        public Task AddOnSuccessListener(Activity activity, IOnSuccessListener listener) => When(() => IsSuccessful, () => listener.OnSuccess(Result));

        public Task AddOnSuccessListener(IOnSuccessListener listener) => AddOnSuccessListener(null, listener);

        public Task AddOnFailureListener(Activity activity, IOnFailureListener listener) => When(() => Exception != null, () => listener.OnFailure(Exception));

        public Task AddOnFailureListener(IOnFailureListener listener) => AddOnFailureListener(null, listener);

        public Task AddOnCanceledListener(Activity activity, IOnCanceledListener listener) => When(() => IsCanceled, listener.OnCanceled);

        public Task AddOnCanceledListener(IOnCanceledListener listener) => AddOnCanceledListener(null, listener);

        internal void OnComplete(Action action) => When(() => true, action);

        private Task When(Func<bool> condition, Action action)
        {
            lock (_gate)
            {
                if (!IsComplete)
                {
                    _pending.Add(() =>
                    {
                        if (condition())
                        {
                            action();
                        }
                    });
                    return this;
                }
            }

            if (condition())
            {
                action();
            }

            return this;
        }

        private void Complete(Action set)
        {
            Action[] pending;
            lock (_gate)
            {
                if (IsComplete)
                {
                    throw new Java.Lang.IllegalStateException("Task is already complete");
                }

                set();
                IsComplete = true;
                pending = _pending.ToArray();
                _pending.Clear();
            }

            foreach (var action in pending)
            {
                action();
            }
        }
    }
}

namespace Android.Gms.Extensions
{
    using Android.Gms.Tasks;

    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task<Java.Lang.Object> AsAsync(this Task task)
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object>(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
            task.OnComplete(() =>
            {
                if (task.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else if (task.Exception != null)
                {
                    tcs.TrySetException(task.Exception);
                }
                else
                {
                    tcs.TrySetResult(task.Result);
                }
            });
            return tcs.Task;
        }

        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Task task)
            where TResult : Java.Lang.Object =>
            task.AsAsync().ContinueWith(t => (TResult)t.Result, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);

        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Task task) => task.AsAsync().GetAwaiter();
    }
}
