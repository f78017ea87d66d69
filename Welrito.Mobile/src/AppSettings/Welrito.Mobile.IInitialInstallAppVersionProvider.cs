/*
 * Contract for a service that must be initialized before it reports the first installed app
 * version.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using System;

namespace Welrito.Mobile.AppSettings
{
    public interface IInitialInstallAppVersionProvider : IHasInitialize, IEnsureInitialized
    {
        Version GetInitialInstallAppVersion();
    }
}
