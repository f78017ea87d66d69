// Stands in for Prism.Plugin.Popups (7.2): Prism's navigation puts a PopupPage on the popup stack
// (Rg.Plugins.Popup) and takes it off again on GoBack. A popup that Prism showed and that leaves by
// other means (back button, background tap, PopupNavigation.PopAsync) still gets OnNavigatedFrom
// and Destroy, and the page revealed OnNavigatedTo.
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Prism.Plugin.Popups
{
    public static class PopupNavigationServiceExtensions
    {
        /// <summary>Makes the popup stack injectable as IPopupNavigation (PrismApplication also does).</summary>
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.RegisterInstance(typeof(IPopupNavigation), PopupNavigation.Instance);
        }
    }

    internal static class PopupPageNavigation
    {
        private static readonly HashSet<PopupPage> Navigated = new HashSet<PopupPage>();
        private static readonly HashSet<PopupPage> Removing = new HashSet<PopupPage>();
        private static bool _subscribed;

        internal static async Task PushAsync(PopupPage popup, bool animated)
        {
            lock (Navigated)
            {
                if (!_subscribed)
                {
                    PopupNavigation.Instance.Popped += OnPopped;
                    _subscribed = true;
                }

                Navigated.Add(popup);
            }

            await PopupNavigation.Instance.PushAsync(popup, animated);
        }

        /// <summary>Takes the popup off; with notify, it gets OnNavigatedFrom and the page revealed OnNavigatedTo.</summary>
        internal static async Task RemoveAsync(PopupPage popup, INavigationParameters parameters, bool animated, bool notify)
        {
            lock (Navigated)
            {
                Removing.Add(popup);
            }

            try
            {
                await PopupNavigation.Instance.RemovePageAsync(popup, animated);
            }
            finally
            {
                lock (Navigated)
                {
                    Removing.Remove(popup);
                }
            }

            if (notify)
            {
                parameters = parameters ?? new NavigationParameters();
                PageUtilities.OnNavigatedFrom(popup, parameters);
                PageUtilities.OnNavigatedTo(PageNavigationService.TopPage(), parameters);
            }

            bool navigated;
            lock (Navigated)
            {
                navigated = Navigated.Remove(popup);
            }

            if (navigated)
            {
                PageUtilities.DestroyPage(popup);
            }
        }

        private static void OnPopped(object sender, PopupNavigationEventArgs e)
        {
            lock (Navigated)
            {
                if (Removing.Contains(e.Page) || !Navigated.Remove(e.Page))
                {
                    return;
                }
            }

            var parameters = new NavigationParameters();
            PageUtilities.OnNavigatedFrom(e.Page, parameters);
            PageUtilities.OnNavigatedTo(PageNavigationService.TopPage(), parameters);
            PageUtilities.DestroyPage(e.Page);
        }
    }
}
