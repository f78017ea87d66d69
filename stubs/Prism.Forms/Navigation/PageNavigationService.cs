// Stands in for Prism.Navigation.PageNavigationService (Prism.Forms 7.2) together with the popup
// handling of Prism.Plugin.Popups: navigation on the Xamarin.Forms page stack.
// - "/A/B" builds a new stack: A becomes the main page (a NavigationPage gets B as its root), the
//   old pages, modal pages and popups are removed and destroyed.
// - "A/B" pushes from the service's page: on its NavigationPage, modally when it has none or when
//   useModalNavigation is true, and on the popup stack when the page is a PopupPage; a page pushed from a
//   popup closes the popups.
// - "../" removes the service's page ("../A" replaces it with A; "../" alone goes back).
// - "A?x=1&x=2" gives A those parameters besides the ones passed.
// A new page is built by the container from its registered name, gets its view model, then
// Initialize / OnNavigatingTo / InitializeAsync before it is shown; the page left gets
// OnNavigatedFrom, the new ones OnNavigatedTo, removed pages Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Plugin.Popups;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        private readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>The page whose view model uses this service; null for the application's own service.</summary>
        internal Page Page { get; set; }

        private static INavigation AppNavigation => Application.Current.MainPage?.Navigation;

        public Task<INavigationResult> GoBackAsync()
        {
            return GoBackAsync(null, null, true);
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            return GoBackAsync(parameters, null, true);
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated = true)
        {
            // Going back hands the parameters to the pages without marking the navigation as a
            // back navigation in this stub, unlike Prism, which adds the navigation mode Back to
            // them so that GetNavigationMode reports it.
            return RunAsync(() => GoBackInternalAsync(SourcePage(), parameters ?? new NavigationParameters(), useModalNavigation, animated));
        }

        public Task<INavigationResult> NavigateAsync(string name)
        {
            return NavigateAsync(name, null, null, true);
        }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            return NavigateAsync(name, parameters, null, true);
        }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation = null, bool animated = true)
        {
            return RunAsync(() => NavigateInternalAsync(name, parameters ?? new NavigationParameters(), useModalNavigation, animated));
        }

        public Task<INavigationResult> NavigateAsync(Uri uri)
        {
            return NavigateAsync(uri.OriginalString, null, null, true);
        }

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters)
        {
            return NavigateAsync(uri.OriginalString, parameters, null, true);
        }

        /// <summary>The page on top: the last popup, else the current page of the main page.</summary>
        internal static Page TopPage()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            return popups.Count > 0 ? popups[popups.Count - 1] : PageUtilities.GetCurrentPage(Application.Current?.MainPage);
        }

        private static async Task<INavigationResult> RunAsync(Func<Task> navigation)
        {
            try
            {
                await navigation();
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                return new NavigationResult { Success = false, Exception = e };
            }
        }

        private Page SourcePage()
        {
            return Page ?? TopPage();
        }

        private async Task GoBackInternalAsync(Page page, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            if (page == null)
            {
                throw new InvalidOperationException("There is no page to go back from.");
            }

            if (page is PopupPage popup && PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                await PopupPageNavigation.RemoveAsync(popup, parameters, animated, true);
                return;
            }

            var navigationPage = page.Parent as NavigationPage;
            var inStack = navigationPage != null && navigationPage.Navigation.NavigationStack.ToList().IndexOf(page) > 0;
            var modal = useModalNavigation ?? !inStack;
            if (!modal)
            {
                if (!inStack)
                {
                    throw new InvalidOperationException($"{page.GetType().Name} has no page before it to go back to.");
                }

                await NavigationPageTracking.RemoveAsync(navigationPage, page, animated);
                PageUtilities.OnNavigatedFrom(page, parameters);
                PageUtilities.OnNavigatedTo(TopPage(), parameters);
                PageUtilities.DestroyPage(page);
                return;
            }

            var modalPage = (Page)navigationPage ?? page;
            if (AppNavigation == null || !AppNavigation.ModalStack.Contains(modalPage))
            {
                throw new InvalidOperationException($"{page.GetType().Name} is not shown modally and has no page before it to go back to.");
            }

            await PopModalAsync(modalPage, animated);
            PageUtilities.OnNavigatedFrom(page, parameters);
            PageUtilities.OnNavigatedTo(TopPage(), parameters);
            PageUtilities.DestroyPage(modalPage);
        }

        private async Task NavigateInternalAsync(string path, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("The navigation path is empty.", nameof(path));
            }

            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (path.StartsWith("/") || Application.Current.MainPage == null)
            {
                await NavigateAbsoluteAsync(segments, parameters, animated);
                return;
            }

            var removeCount = segments.TakeWhile(s => s == "..").Count();
            segments = segments.Skip(removeCount).ToList();
            var page = SourcePage();

            if (segments.Count == 0)
            {
                for (var i = 0; i < removeCount; i++)
                {
                    await GoBackInternalAsync(page, parameters, useModalNavigation, animated);
                    page = TopPage();
                }

                return;
            }

            // "../A": the pages to leave stay until A is pushed above them, then they are removed.
            var pagesToRemove = new List<Page>();
            for (var i = 0; i < removeCount; i++)
            {
                if (page is PopupPage popup && PopupNavigation.Instance.PopupStack.Contains(popup))
                {
                    PageUtilities.OnNavigatedFrom(popup, parameters);
                    await PopupPageNavigation.RemoveAsync(popup, parameters, animated, false);
                    page = TopPage();
                    continue;
                }

                var stack = (page?.Parent as NavigationPage)?.Navigation.NavigationStack.ToList();
                var index = stack?.IndexOf(page) ?? -1;
                if (index <= 0)
                {
                    throw new InvalidOperationException($"\"../\" can't remove {page?.GetType().Name}: no page stands before it.");
                }

                pagesToRemove.Add(page);
                page = stack[index - 1];
            }

            await PushSegmentsAsync(pagesToRemove.Count > 0 ? pagesToRemove[0] : page, segments, parameters, useModalNavigation, animated);

            foreach (var removed in pagesToRemove)
            {
                NavigationPageTracking.Remove((NavigationPage)removed.Parent, removed);
                PageUtilities.DestroyPage(removed);
            }
        }

        /// <summary>Pushes the segments' pages one after another from the page given, then tells the pages.</summary>
        private async Task PushSegmentsAsync(Page from, IList<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated,
            (Page Page, INavigationParameters Parameters)? firstPage = null)
        {
            var created = new List<(Page Page, INavigationParameters Parameters)>();

            // A page opened from a popup goes on the stack of the page under the popups.
            var container = from is PopupPage
                ? PageUtilities.GetCurrentPage(Application.Current.MainPage)?.Parent as NavigationPage
                : from?.Parent as NavigationPage;
            var modal = useModalNavigation == true;
            NavigationPage emptyNavigationPage = null;
            var pending = new Queue<string>(segments);
            while (firstPage != null || pending.Count > 0)
            {
                var (page, segmentParameters) = firstPage ?? await CreatePageAsync(pending.Dequeue(), parameters);
                firstPage = null;
                if (page is PopupPage popup)
                {
                    await PopupPageNavigation.PushAsync(popup, animated);
                }
                else if (emptyNavigationPage != null)
                {
                    await emptyNavigationPage.PushAsync(page, false);
                }
                else if (modal || container == null)
                {
                    await AppNavigation.PushModalAsync(page, animated);
                }
                else
                {
                    await container.PushAsync(page, animated);
                }

                if (!(page is PopupPage))
                {
                    emptyNavigationPage = page as NavigationPage;
                    container = emptyNavigationPage ?? page.Parent as NavigationPage;
                }

                modal = false;
                created.Add((page, segmentParameters));
            }

            PageUtilities.OnNavigatedFrom(from, created[0].Parameters);
            // Once a page (no popup) is pushed, the popups that covered the old one are closed.
            if (created.Any(c => !(c.Page is PopupPage)))
            {
                foreach (var popup in PopupNavigation.Instance.PopupStack.Except(created.Select(c => c.Page)).OfType<PopupPage>().Reverse().ToList())
                {
                    await PopupPageNavigation.RemoveAsync(popup, null, false, false);
                }
            }

            foreach (var (page, segmentParameters) in created)
            {
                PageUtilities.OnNavigatedTo(page, segmentParameters);
            }

            // A page opened from a popup closes the popups, which would else stay over it.
            if (from is PopupPage && !(created[created.Count - 1].Page is PopupPage))
            {
                foreach (var oldPopup in PopupNavigation.Instance.PopupStack.Reverse().ToList())
                {
                    await PopupPageNavigation.RemoveAsync(oldPopup, null, false, false);
                }
            }
        }

        /// <summary>
        /// The first page becomes the main page; the pages after a NavigationPage go on its stack.
        /// What follows a content page or a popup is pushed once the new main page stands.
        /// </summary>
        private async Task NavigateAbsoluteAsync(IList<string> segments, INavigationParameters parameters, bool animated)
        {
            if (segments.Count == 0)
            {
                throw new ArgumentException("The navigation path names no page.");
            }

            var oldMainPage = Application.Current.MainPage;
            var oldTop = TopPage();
            var oldModals = AppNavigation?.ModalStack.ToList() ?? new List<Page>();
            var oldPopups = PopupNavigation.Instance.PopupStack.ToList();

            var created = new List<(Page Page, INavigationParameters Parameters)>();
            Page root = null;
            NavigationPage container = null;
            (Page Page, INavigationParameters Parameters)? popup = null;
            var rest = new List<string>();
            foreach (var segment in segments)
            {
                if (popup != null || (root != null && container == null))
                {
                    rest.Add(segment);
                    continue;
                }

                var (page, segmentParameters) = await CreatePageAsync(segment, parameters);
                if (page is PopupPage)
                {
                    if (root == null)
                    {
                        throw new InvalidOperationException($"{segment}: a popup can't be the main page.");
                    }

                    popup = (page, segmentParameters);
                    continue;
                }

                if (root == null)
                {
                    root = page;
                }
                else
                {
                    await container.PushAsync(page, false);
                }

                container = page as NavigationPage ?? container;
                created.Add((page, segmentParameters));
            }

            PageUtilities.OnNavigatedFrom(oldTop, created[0].Parameters);
            foreach (var oldPopup in oldPopups.AsEnumerable().Reverse())
            {
                await PopupPageNavigation.RemoveAsync(oldPopup, null, false, false);
            }

            foreach (var modalPage in oldModals.AsEnumerable().Reverse())
            {
                await PopModalAsync(modalPage, false);
            }

            Application.Current.MainPage = root;

            foreach (var (page, segmentParameters) in created)
            {
                PageUtilities.OnNavigatedTo(page, segmentParameters);
            }

            foreach (var modalPage in oldModals.AsEnumerable().Reverse())
            {
                PageUtilities.DestroyPage(modalPage);
            }

            PageUtilities.DestroyPage(oldMainPage);

            if (popup != null || rest.Count > 0)
            {
                await PushSegmentsAsync(PageUtilities.GetCurrentPage(root), rest, parameters, null, animated, popup);
            }
        }

        /// <summary>Builds the page registered under the segment's name, with its view model, and initializes it.</summary>
        private async Task<(Page Page, INavigationParameters Parameters)> CreatePageAsync(string segment, INavigationParameters parameters)
        {
            var queryStart = segment.IndexOf('?');
            var name = queryStart < 0 ? segment : segment.Substring(0, queryStart);
            // The parameters a new page gets carry no navigation mode in this stub, unlike Prism,
            // which marks them as New so that GetNavigationMode reports it.
            var segmentParameters = new NavigationParameters(queryStart < 0 ? null : segment.Substring(queryStart + 1));
            foreach (var parameter in parameters)
            {
                segmentParameters.Add(parameter.Key, parameter.Value);
            }

            if (!(_container.Resolve(typeof(object), name) is Page page))
            {
                throw new InvalidOperationException($"{name} is not registered as a page for navigation.");
            }

            ViewModelLocator.AutowirePage(page);
            page.Appearing += (sender, args) => PageUtilities.InvokeViewAndViewModelAction<IPageLifecycleAware>(page, x => x.OnAppearing());
            page.Disappearing += (sender, args) => PageUtilities.InvokeViewAndViewModelAction<IPageLifecycleAware>(page, x => x.OnDisappearing());
            if (page is NavigationPage navigationPage)
            {
                NavigationPageTracking.Track(navigationPage);
            }

            await PageUtilities.OnInitializedAsync(page, segmentParameters);
            return (page, segmentParameters);
        }

        private static async Task PopModalAsync(Page modalPage, bool animated)
        {
            var navigation = AppNavigation;
            NavigationPageTracking.RemovingModal = modalPage;
            try
            {
                if (navigation.ModalStack.LastOrDefault() == modalPage)
                {
                    await navigation.PopModalAsync(animated);
                }
                else
                {
                    throw new InvalidOperationException($"{modalPage.GetType().Name} is not the top modal page.");
                }
            }
            finally
            {
                NavigationPageTracking.RemovingModal = null;
            }
        }
    }
}
