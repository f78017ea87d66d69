/*
 * Exposes a Guid through GetInstallId, combined with the IHasInitialize and IEnsureInitialized
 * contracts.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.InstallIdUtil;

public interface IInstallIdUtil : IHasInitialize, IEnsureInitialized
{
    Guid GetInstallId();
}
