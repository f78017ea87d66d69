/*
 * Checks whether a page, or failing that the app's main page, is already attached to a platform
 * handler.
 */
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Microsoft.Maui.Controls;
using Prism.Events;
using Popups.Maui.Prism;

namespace Popups.Maui.Prism
{
    public class PopupPageNavigationService : PageNavigationService
    {
        private static bool CanNavigateDirectly(Page Page)
        {
            if (Page?.Handler != null)
            {
                return true;
            }
            // A null page, or one without a handler, falls back to the main page, which needs a
            // handler with a MauiContext to count.
            var mainPage = Application.Current?.MainPage;
            if (mainPage?.Handler?.MauiContext != null)
            {
                return true;
            }
            return false;
        }
    }
}
