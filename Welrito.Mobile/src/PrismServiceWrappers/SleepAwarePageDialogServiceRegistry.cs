/*
 * Replaces the registered page dialog service with a SleepAwarePageDialogService that wraps it.
 * The extension reaches the container's service provider through a reflected Instance property and
 * resolves the current dialog and active-activity services. It then registers the wrapper as the
 * IPageDialogService instance, so it must run after both services are registered.
 */
using System;
using DryIoc;
using Prism.Ioc;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Api;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.PrismServiceWrappers
{
    public static class SleepAwarePageDialogServiceRegistry
    {
        public static void OverridePageDialogService(this IContainerRegistry containerRegistry)
        {
            var containerRegistryType = containerRegistry.GetType();
            // note it belongs to some internal type
            var instanceProperty = containerRegistryType.Property("Instance", false);
            // Fails loudly when the registry's runtime type has no such property, or the property
            // is not an IServiceProvider, instead of going on without the override.
            if (instanceProperty == null || !instanceProperty.PropertyType.IsAssignableTo<IServiceProvider>())
            {
                throw new Exception($"{containerRegistryType} has no {"Instance"} property with type {nameof(IServiceProvider)}");
            }
                
            var serviceProvider = (IServiceProvider)instanceProperty.GetValue(containerRegistry);
                
            var prismPageDialogService = serviceProvider.GetService<IPageDialogService>();
            var activityService = serviceProvider.GetService<IActiveActivityService>();
            // The wrapped service is the one resolved before the new registration, so the wrapper
            // delegates to the previous implementation; both dependencies are checked for null
            // first.
            var replacementDialogService = new SleepAwarePageDialogService(prismPageDialogService.CheckNonNull(nameof(prismPageDialogService)), activityService.CheckNonNull(nameof(activityService)));
            containerRegistry.RegisterInstance<IPageDialogService>(replacementDialogService);
        }
    }
}
