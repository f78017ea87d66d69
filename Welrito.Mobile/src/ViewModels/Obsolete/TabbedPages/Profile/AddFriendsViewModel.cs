/*
 * Supplies a page title taken from the AddFriendsPageTitle resource and adds nothing else.
 */
using Welrito.Mobile.ViewModel;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Profile
{
	public class AddFriendsViewModel : BaseViewModel
	{
		public override string PageTitle => Welrito.Mobile.Helper.ResxHelper.Localize("AddFriendsPageTitle");
	}
}
