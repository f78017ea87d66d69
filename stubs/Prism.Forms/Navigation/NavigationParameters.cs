// Stands in for Prism.Navigation.INavigationParameters / NavigationParameters (Prism 7.2): the
// values handed to the pages and view models of a navigation.
using Prism.Common;

namespace Prism.Navigation
{
    public interface INavigationParameters : IParameters
    {
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        public NavigationParameters()
        {
        }

        internal NavigationParameters(string query)
            : base(query)
        {
        }
    }
}
