// Stands in for the navigation lifecycle interfaces of Prism.Navigation (Prism 7.2), which a page
// or its view model (or a partial view's view model) implements to be told by navigation.
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>Called once on a new page, before it is shown.</summary>
    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    /// <summary>Awaited once on a new page, before it is shown.</summary>
    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }

    /// <summary>Called on a new page, before it is shown.</summary>
    public interface INavigatingAware
    {
        void OnNavigatingTo(INavigationParameters parameters);
    }

    /// <summary>OnNavigatedTo on the page navigated to (new or gone back to), OnNavigatedFrom on the page left.</summary>
    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    /// <summary>Navigated-to and navigated-from; the callers' view models implement no OnNavigatingTo (IInitialize stands for it).</summary>
    public interface INavigationAware : INavigatedAware
    {
    }

    /// <summary>Called once when the page leaves the app's pages for good.</summary>
    public interface IDestructible
    {
        void Destroy();
    }
}
