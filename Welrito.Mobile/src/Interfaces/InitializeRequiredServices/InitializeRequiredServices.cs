namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    /// <summary>
    /// Base of the services that are initialized once before use: Initialize runs
    /// InternalInitialize the first time only, and EnsureInitialized throws until it has (except
    /// inside InternalInitialize).
    /// </summary>
    public abstract class InitializeRequiredServices : IHasInitialize
    {
        private readonly object _initLock = new object();

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            lock (_initLock)
            {
                if (IsInitialized)
                {
                    return;
                }

                InternalInitialize();
                IsInitialized = true;
            }
        }

        public void EnsureInitialized()
        {
            // InternalInitialize itself may use the service: the thread running it holds the lock.
            if (!IsInitialized && !System.Threading.Monitor.IsEntered(_initLock))
            {
                throw new InvalidOperationException($"{GetType().Name} is used before Initialize");
            }
        }

        protected abstract void InternalInitialize();
    }
}
