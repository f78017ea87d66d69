namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    /// <summary>
    /// Base of the services whose subclass decides when they count as initialized (by setting
    /// IsInitialized); EnsureInitialized throws until it has.
    /// </summary>
    public abstract class EnsureInitializedService : IEnsureInitialized
    {
        public bool IsInitialized { get; protected set; }

        public void EnsureInitialized()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException($"{GetType().Name} is used before it is initialized");
            }
        }
    }
}
