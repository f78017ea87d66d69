/*
 * Obsolete navigation contract built on Xamarin.Forms INavigation. It opens a BasePage with an
 * optional history behavior (keep or clear), an animation flag, and parameters given either as one
 * key/value pair or as a dictionary. It can also go back one page, with optional parameters in the
 * same two forms, or go back to the root page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Views;
using Xamarin.Forms;

namespace Welrito.Mobile.Interfaces
{
	[Obsolete("ExtNavigationService")]
	public interface IExtNavigationService
	{
		INavigation Nav { get; }

		Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, bool animation);

		Task NavigateToAsync(
			BasePage page, PageHistoryBehavior historyBehavior, bool animation, string key, object value);

		Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, bool animation,
			IDictionary<string, object> navigationParams);

		Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior);

		Task NavigateToAsync(BasePage page, PageHistoryBehavior historyBehavior, string key, object value);

		Task NavigateToAsync(
			BasePage page, PageHistoryBehavior historyBehavior,
			IDictionary<string, object> navigationParams);

		Task NavigateToAsync(BasePage page);

		Task NavigateToAsync(BasePage page, string key, object value);

		Task NavigateToAsync(BasePage page, IDictionary<string, object> navigationParams);

		Task GoBackToRootAsync();

		Task GoBackAsync();

		Task GoBackAsync(string key, object value);

		Task GoBackAsync(IDictionary<string, object> navigationParams);
	}
}
