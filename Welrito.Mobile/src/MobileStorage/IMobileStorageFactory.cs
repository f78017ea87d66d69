/*
 * Async-initialized source of a device id and four storages: plain and secure, each in a local and
 * a shared variant.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.MobileStorage
{
    public interface IMobileStorageFactory : IHasInitializeAsync
    {
        Guid DeviceId { get; }
        ISecureMobileStorage LocalSecureStorage { get; }
        ISecureMobileStorage SharedSecureStorage { get; }
        IMobileStorage LocalStorage { get; }
        IMobileStorage SharedStorage { get; }
    }
}
