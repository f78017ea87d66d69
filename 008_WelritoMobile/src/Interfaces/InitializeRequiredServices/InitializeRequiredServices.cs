namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    /// <summary>
    /// Base of the services that are initialized once before use: Initialize runs
    /// InternalInitialize the first time only, and EnsureInitialized throws until it has.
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
            if (!IsInitialized)
            {
                throw new InvalidOperationException($"{GetType().Name} is used before Initialize");
            }
        }

        protected abstract void InternalInitialize();
    }
}
