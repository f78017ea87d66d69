/*
 * Ensures initialization has run before returning the install ID, which subclasses supply through
 * InternalGetInstallId.
 */
using System;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.InstallIdUtil;

public abstract class InstallIdUtilBase : InitializeRequiredServices, IInstallIdUtil, IHasInitialize, IEnsureInitialized
{
    protected abstract Guid InternalGetInstallId();

    public Guid GetInstallId()
    {
        EnsureInitialized();
        return InternalGetInstallId();
    }
}
