// Stands in for Prism.Common.PageUtilities (Prism.Forms 7.2): calls an interface on a page, on its
// view model and on the view models of its partial views; finds the page on top.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Common
{
    public static class PageUtilities
    {
        public static void InvokeViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            foreach (var target in Targets<T>(view))
            {
                action(target);
            }
        }

        public static async Task InvokeViewAndViewModelActionAsync<T>(object view, Func<T, Task> action) where T : class
        {
            foreach (var target in Targets<T>(view))
            {
                await action(target);
            }
        }

        /// <summary>
        /// The page the user sees under any popup: the last modal page if there is one, else the
        /// main page, taken down through navigation, tabbed, carousel and flyout pages.
        /// </summary>
        public static Page GetCurrentPage(Page mainPage)
        {
            if (mainPage == null)
            {
                return null;
            }

            var page = mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            while (true)
            {
                Page inner;
                switch (page)
                {
                    case NavigationPage navigationPage:
                        inner = navigationPage.CurrentPage;
                        break;
                    case TabbedPage tabbedPage:
                        inner = tabbedPage.CurrentPage;
                        break;
                    case CarouselPage carouselPage:
                        inner = carouselPage.CurrentPage;
                        break;
                    case FlyoutPage flyoutPage:
                        inner = flyoutPage.Detail;
                        break;
                    default:
                        inner = null;
                        break;
                }

                if (inner == null || inner == page)
                {
                    return page;
                }

                page = inner;
            }
        }

        internal static async Task OnInitializedAsync(Page page, INavigationParameters parameters)
        {
            InvokeViewAndViewModelAction<IInitialize>(page, v => v.Initialize(parameters));
            InvokeViewAndViewModelAction<INavigatingAware>(page, v => v.OnNavigatingTo(parameters));
            await InvokeViewAndViewModelActionAsync<IInitializeAsync>(page, v => v.InitializeAsync(parameters));
        }

        internal static void OnNavigatedFrom(Page page, INavigationParameters parameters)
        {
            if (page != null)
            {
                InvokeViewAndViewModelAction<INavigatedAware>(page, v => v.OnNavigatedFrom(parameters));
            }
        }

        internal static void OnNavigatedTo(Page page, INavigationParameters parameters)
        {
            if (page != null)
            {
                InvokeViewAndViewModelAction<INavigatedAware>(page, v => v.OnNavigatedTo(parameters));
            }
        }

        /// <summary>Destroy on the page (and the pages inside it, last first), then its view model is let go.</summary>
        internal static void DestroyPage(Page page)
        {
            if (page == null)
            {
                return;
            }

            // Pages inside a CarouselPage are not destroyed in this stub, unlike Prism, which
            // destroys them last first as it does the children of a TabbedPage.
            switch (page)
            {
                case NavigationPage navigationPage:
                    foreach (var child in navigationPage.Navigation.NavigationStack.Reverse().ToList())
                    {
                        DestroyPage(child);
                    }

                    break;
                case TabbedPage tabbedPage:
                    foreach (var child in tabbedPage.Children.Reverse().ToList())
                    {
                        DestroyPage(child);
                    }

                    break;
                case FlyoutPage flyoutPage:
                    DestroyPage(flyoutPage.Detail);
                    DestroyPage(flyoutPage.Flyout);
                    break;
            }

            InvokeViewAndViewModelAction<IDestructible>(page, v => v.Destroy());
            page.Behaviors.Clear();
            page.BindingContext = null;
        }

        private static List<T> Targets<T>(object view) where T : class
        {
            var targets = new List<T>();

            void Add(object candidate)
            {
                if (candidate is T target && !targets.Any(t => ReferenceEquals(t, target)))
                {
                    targets.Add(target);
                }
            }

            Add(view);
            if (view is BindableObject bindable)
            {
                Add(bindable.BindingContext);
            }

            if (view is Page page)
            {
                foreach (var partialView in ViewModelLocator.GetPartialViews(page).ToList())
                {
                    Add(partialView.BindingContext);
                }
            }

            return targets;
        }
    }
}
