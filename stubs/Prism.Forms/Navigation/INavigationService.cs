// Stands in for Prism.Navigation.INavigationService and INavigationResult (Prism.Forms 7.2). Each
// view model gets a navigation service bound to its own page: a relative name pushes from that
// page, "/" starts a new page stack, "../" removes pages, "?a=b" adds parameters.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        /// <summary>useModalNavigation: null chooses by where the page is, true/false forces modal/stack.</summary>
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated = true);

        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);

        /// <summary>useModalNavigation: null pushes on the page's navigation stack if it has one (modally if not), true modally.</summary>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> NavigateAsync(Uri uri);

        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);
    }

    /// <summary>A navigation that failed doesn't throw: Success is false and Exception tells why.</summary>
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }
}
