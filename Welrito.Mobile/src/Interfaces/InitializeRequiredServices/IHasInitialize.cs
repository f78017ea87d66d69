/*
 * Adds a synchronous Initialize step on top of the initialization-state contract.
 */
namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    public interface IHasInitialize : IEnsureInitialized
    {
        void Initialize();
    }
}
