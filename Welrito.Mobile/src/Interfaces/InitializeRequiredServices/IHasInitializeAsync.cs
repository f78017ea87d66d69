/*
 * Adds an awaitable InitializeAsync step on top of the initialization-state contract.
 */
namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    public interface IHasInitializeAsync : IEnsureInitialized
    {
        Task InitializeAsync();
    }
}
