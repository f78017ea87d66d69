/*
 * Keeps one initialization task per service behind a lock, so concurrent callers await the same
 * task. IsInitialized turns true only after InternalInitializeAsync completes without error.
 */
namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    /// <summary>
    /// Async counterpart of InitializeRequiredServices: every InitializeAsync call shares the one
    /// run of InternalInitializeAsync; a failed run may be retried.
    /// </summary>
    public abstract class InitializeRequiredServicesAsync : IHasInitializeAsync
    {
        private readonly object _initLock = new object();
        private Task _initTask;

        public bool IsInitialized { get; private set; }

        public Task InitializeAsync()
        {
            lock (_initLock)
            {
                // A task that is still running or has already succeeded is reused. A faulted or
                // canceled one is replaced, which starts a fresh run.
                if (_initTask == null || _initTask.IsFaulted || _initTask.IsCanceled)
                {
                    _initTask = RunInitializeAsync();
                }

                return _initTask;
            }
        }

        public void EnsureInitialized()
        {
            // Unlike the synchronous base, code running inside InternalInitializeAsync also fails
            // here, because the flag is set only after that method finishes.
            if (!IsInitialized)
            {
                throw new InvalidOperationException($"{GetType().Name} is used before InitializeAsync has finished");
            }
        }

        protected abstract Task InternalInitializeAsync();

        private async Task RunInitializeAsync()
        {
            await InternalInitializeAsync().ConfigureAwait(false);
            IsInitialized = true;
        }
    }
}
