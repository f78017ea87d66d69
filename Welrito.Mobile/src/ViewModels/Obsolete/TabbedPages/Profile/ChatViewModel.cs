/*
 * Supplies a page title taken from the ChatPageTitle resource and adds nothing else.
 */
using Welrito.Mobile.ViewModel;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Profile
{
	public class ChatViewModel : BaseViewModel
	{
		public override string PageTitle => Helper.ResxHelper.Localize("ChatPageTitle");
	}
}
