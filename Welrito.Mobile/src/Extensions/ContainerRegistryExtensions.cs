/*
 * Registers Xamarin.Forms views in the Prism container as object, keyed by their short type name,
 * and can also map each view to a view model for Prism's locator.
 */
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Welrito.Mobile.Extensions
{
    public static class ContainerRegistryExtensions
    {
        public static void RegisterTabView<TView, TViewModel>(this IContainerRegistry containerRegistry) where TView:View where TViewModel:BindableBase
        {
            var type = typeof(TView);
            containerRegistry.Register(typeof(object), type, type.Name);
            // The view model mapping is keyed by the full type name from ToString, while the
            // container key is the short Name.
            ViewModelLocationProvider.Register(type.ToString(), typeof(TViewModel));
        }

        public static void RegisterTabView<TView>(this IContainerRegistry containerRegistry) where TView : View
        {
            var type = typeof(TView);
            containerRegistry.Register(typeof(object), type, type.Name);
        }
    }
}
