using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// Providing access to the main thread context of the Xamarin.Forms (or
    /// other native) application.
    /// 
    /// Each thread has a synchronization context associated with it. However,
    /// by default, there is no context on a new thread.If needed, a context is
    /// allocated(implicitly) when it is first requested
    /// (<see cref="System.Threading.SynchronizationContext" />).
    /// </summary>
    public interface IMainThreadService
    {
        /// <summary>
        /// Members for checking and scheduling work on the UI thread, from which view updates are
        /// expected to run.
        /// </summary>
        Boolean IsMainThread { get; }

        /// <summary>
        /// Queues the action on the main thread and returns without waiting.
        /// </summary>
        void BeginInvokeOnMainThread(Action action);

        Task InvokeOnMainThreadAsync(Action action);

        Task<T> InvokeOnMainThreadAsync<T>(
            Func<T> func);

        Task InvokeOnMainThreadAsync(
            Func<Task> funcTask);

        Task<T> InvokeOnMainThreadAsync<T>(
            Func<Task<T>> funcTask);

        /// <summary>
        /// Returns the main thread's context so callers can post work to it later.
        /// </summary>
        Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync();
    }
}
