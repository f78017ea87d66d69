/*
 * Adapts the Xamarin.Essentials MainThread helper to IMainThreadService, which the canvas
 * components use to check the current thread and run work on the UI thread. Each member forwards
 * directly to the MainThread call of the same name. The async overloads return tasks that complete
 * once the action or function has run there.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.CanvasComponents;
using Xamarin.Essentials;

namespace Welrito.Mobile.SkiaFormsIntegration.MainThreadService
{
    public class MainThreadService : IMainThreadService
    {
        public bool IsMainThread => MainThread.IsMainThread;

        public void BeginInvokeOnMainThread(Action action) => MainThread.BeginInvokeOnMainThread(action);

        public Task InvokeOnMainThreadAsync(Action action) => MainThread.InvokeOnMainThreadAsync(action);

        public Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => MainThread.InvokeOnMainThreadAsync(func);

        public Task InvokeOnMainThreadAsync(Func<Task> funcTask) => MainThread.InvokeOnMainThreadAsync(funcTask);

        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => MainThread.InvokeOnMainThreadAsync(funcTask);

        public Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync() => MainThread.GetMainThreadSynchronizationContextAsync();
    }
}
