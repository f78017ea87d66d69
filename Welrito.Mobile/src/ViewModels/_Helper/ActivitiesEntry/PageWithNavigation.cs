using Prism.Navigation;

namespace Welrito.Mobile.ViewModels._Helper.ActivitiesEntry
{
    /// <summary>
    /// A page to navigate to, with its parameters and whether it opens modally.
    /// </summary>
    public class PageWithNavigation
    {
        public PageWithNavigation(string page, INavigationParameters navigationParameters, bool useModalNavigation)
        {
            Page = page;
            NavigationParameters = navigationParameters;
            UseModalNavigation = useModalNavigation;
        }

        public string Page { get; }

        public INavigationParameters NavigationParameters { get; }

        public bool UseModalNavigation { get; }
    }
}
