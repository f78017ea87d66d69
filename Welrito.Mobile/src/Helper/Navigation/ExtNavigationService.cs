/*
 * Wraps Xamarin.Forms page navigation so that pages receive parameter dictionaries and are cleaned
 * up when removed. Every NavigateToAsync overload ends in the four-argument one, passing an empty
 * dictionary, a single key/value pair, or animation on by default. Going back tells the page about
 * to be revealed before the pop and calls Cleanup on each removed BasePage; going back from the
 * last page flushes the local cache and closes the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welrito.Mobile.LocalCache;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.Views;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper.Navigation
{

    public class ExtNavigationService : IExtNavigationService 
    {
        private readonly IApplicationCloser _closer;

        /// <summary>
        /// Resolved on every access: when MainPage is a MasterDetailPage the detail page's
        /// navigation is used, otherwise MainPage's own.
        /// </summary>
        public INavigation Nav
        {
            get
            {
                var currentPage = Application.Current.MainPage;
                return currentPage is MasterDetailPage master ? master.Detail.Navigation : currentPage.Navigation;
            }
        }

        public ExtNavigationService()
        {
            // Looked up through DependencyService once, at construction; GoBackAsync needs it when
            // only one page is left.
            _closer = DependencyService.Get<IApplicationCloser>();
        }
        
        private const bool AnimationDefaultValue = true;
        
        public async Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, bool animation)
        {
            await NavigateToAsync(page, historyBehavior, animation, new Dictionary<string, object>());
        }

        public async Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, bool animation, string key, object value)
        {
            await NavigateToAsync(page, historyBehavior, animation, new Dictionary<string, object> {{key, value}});
        }
        
        public async Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, bool animation,
            IDictionary<string, object> navigationParams)
        {
            // The work is queued on the main thread, so the returned task completes once the work
            // is queued, not after the page is shown.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The page receives its parameters before it is pushed or inserted.
                page.OnNavigating(navigationParams);
                if (historyBehavior == PageHistoryBehavior.ClearHistory)
                {
                    // ClearHistory puts the new page at the bottom and then pops everything above
                    // it. E.g. the stack [A,B] becomes [X,A,B]; popping B notifies A, and popping
                    // A notifies X with an empty dictionary, leaving [X].
                    Nav.InsertPageBefore(page, Nav.NavigationStack.First());
                    while (CanGoBack())
                    {
                        await GoBackAsync();
                    }
                }
                else
                {
                    // The animation flag applies only to this push; the pops in the ClearHistory
                    // branch do not use it.
                    await Nav.PushAsync(page, animation);
                }
            });
        }

        public async Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior)
        {
            await NavigateToAsync(page, historyBehavior, new Dictionary<string, object>());
        }

        public async Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, string key, object value)
        {
            await NavigateToAsync(page, historyBehavior, new Dictionary<string, object>{ {key, value} });
        }

        public async Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, IDictionary<string, object> navigationParams)
        {
            await NavigateToAsync(page, historyBehavior, AnimationDefaultValue, navigationParams);
        }

        public async Task NavigateToAsync(BasePage page)
        {
            await NavigateToAsync(page, new Dictionary<string, object>());
        }

        public async Task NavigateToAsync(BasePage page, string key, object value)
        {
            await NavigateToAsync(page, new Dictionary<string, object>{ {key, value} });
        }

        public async Task NavigateToAsync(BasePage page, IDictionary<string, object> navigationParams)
        {
            await NavigateToAsync(page, PageHistoryBehavior.Default, AnimationDefaultValue, navigationParams);
        }

        public async Task GoBackToRootAsync()
        {
            // Cleanup runs for each BasePage above the root before PopToRootAsync; the root gets
            // no OnNavigating call.
            if (CanGoBack())
            {
                for (int i = 1; i < Nav.NavigationStack.Count; i++)
                {
                    if (Nav.NavigationStack[i] is BasePage pageOnNavigationStack)
                    {
                        pageOnNavigationStack.Cleanup();
                    }
                }
                await Nav.PopToRootAsync();
            }
        }

        private bool CanGoBack()
        {
            return Nav.NavigationStack.Count > 1;
        }

        public async Task GoBackAsync()
        {
            await GoBackAsync(new Dictionary<string, object>());
        }

        public async Task GoBackAsync(string key, object value)
        {
            await GoBackAsync(new Dictionary<string, object> { {key, value} });
        }

        public async Task GoBackAsync(IDictionary<string, object> navigationParams)
        {
            if (CanGoBack())
            {
                // The page second from the top is the one revealed after the pop, so it is given
                // the parameters first.
                Page pageOnTopOfNavigationStackAfterGoneBack = Nav.NavigationStack[Nav.NavigationStack.Count - 2];
                if (pageOnTopOfNavigationStackAfterGoneBack is IHandleNavigationArguments pageOnTopOfNavigationStackThatHandlesNavigationArguments)
                {
                    pageOnTopOfNavigationStackThatHandlesNavigationArguments.OnNavigating(navigationParams);
                }
                
                Page lastPageHadBeenOnTopOfNavigationStack = await Nav.PopAsync();
                if (lastPageHadBeenOnTopOfNavigationStack is BasePage lastBasePageHadBeenOnTopOfNavigationStack)
                {
                    lastBasePageHadBeenOnTopOfNavigationStack.Cleanup();
                }
            }
            else
            {
                // With a single page there is nothing to pop, so the cache is flushed before the
                // app is closed.
                await LocalCacheUtil.FlushAllAsync();
                _closer.CloseApplication();
            }
        }
    }
}
