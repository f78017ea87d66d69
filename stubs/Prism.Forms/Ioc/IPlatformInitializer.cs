// Stands in for Prism.IPlatformInitializer (Prism 7.2): the platform's registrations, made before the app's.
using Prism.Ioc;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
