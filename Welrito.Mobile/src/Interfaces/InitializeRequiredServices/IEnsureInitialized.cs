/*
 * Base contract for services that report and ensure their own initialization.
 */
namespace Welrito.Mobile.Interfaces.InitializeRequiredServices
{
    public interface IEnsureInitialized
    {
        void EnsureInitialized();

        bool IsInitialized { get; }
    }
}
