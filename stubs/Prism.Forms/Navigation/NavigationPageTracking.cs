// Stands in for what Prism.Forms 7.2 does when a page leaves without Prism's navigation (the
// system back button on a NavigationPage or a modal page): the page left gets OnNavigatedFrom,
// the page revealed OnNavigatedTo, and the page left is destroyed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Common;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal static class NavigationPageTracking
    {
        private static readonly HashSet<Page> Removing = new HashSet<Page>();

        /// <summary>The modal page Prism itself is popping.</summary>
        internal static Page RemovingModal { get; set; }

        internal static void Track(NavigationPage navigationPage)
        {
            navigationPage.Popped += OnPopped;
        }

        internal static async Task RemoveAsync(NavigationPage navigationPage, Page page, bool animated)
        {
            lock (Removing)
            {
                Removing.Add(page);
            }

            try
            {
                if (navigationPage.CurrentPage == page)
                {
                    await navigationPage.PopAsync(animated);
                }
                else
                {
                    navigationPage.Navigation.RemovePage(page);
                }
            }
            finally
            {
                lock (Removing)
                {
                    Removing.Remove(page);
                }
            }
        }

        internal static void Remove(NavigationPage navigationPage, Page page)
        {
            RemoveAsync(navigationPage, page, false).GetAwaiter().GetResult();
        }

        internal static void OnModalPopped(object sender, ModalPoppedEventArgs e)
        {
            if (e.Modal != RemovingModal)
            {
                OnLeftWithoutPrism(e.Modal);
            }
        }

        private static void OnPopped(object sender, NavigationEventArgs e)
        {
            lock (Removing)
            {
                if (Removing.Contains(e.Page))
                {
                    return;
                }
            }

            OnLeftWithoutPrism(e.Page);
        }

        private static void OnLeftWithoutPrism(Page page)
        {
            var parameters = new NavigationParameters();
            PageUtilities.OnNavigatedFrom(page, parameters);
            PageUtilities.OnNavigatedTo(PageNavigationService.TopPage(), parameters);
            PageUtilities.DestroyPage(page);
        }
    }
}
