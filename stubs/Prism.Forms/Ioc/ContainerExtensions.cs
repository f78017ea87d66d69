// Stands in for Prism.Ioc's generic registration and resolution helpers (Prism 7.2) and
// RegisterForNavigation (Prism.Forms): a page is registered under its name (the class name unless
// given) and its view model, if given, is mapped to it for autowiring.
using System;
using Prism.Mvvm;

namespace Prism.Ioc
{
    public static class ContainerExtensions
    {
        public static IContainerRegistry RegisterInstance<TInterface>(this IContainerRegistry containerRegistry, TInterface instance)
        {
            return containerRegistry.RegisterInstance(typeof(TInterface), instance);
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.RegisterSingleton(typeof(T), typeof(T));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.Register(typeof(TFrom), typeof(TTo));
        }

        /// <summary>
        /// Unlike Prism.Forms, TView is not constrained to Page here, and the page is not also
        /// entered in Prism's PageNavigationRegistry.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
        {
            return containerRegistry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
        }

        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            return containerRegistry.RegisterForNavigation<TView>(name);
        }

        public static T Resolve<T>(this IContainerProvider provider)
        {
            return (T)provider.Resolve(typeof(T));
        }

        public static T Resolve<T>(this IContainerProvider provider, string name)
        {
            return (T)provider.Resolve(typeof(T), name);
        }
    }
}
