/*
 * Supplies a page title taken from the ComingInstrumentsPageTitle resource and adds nothing else.
 */
using Welrito.Mobile.ViewModel;

namespace Welrito.Mobile.ViewModels.Obsolete
{
	public class ComingInstrumentsViewModel : BaseViewModel
	{
		public override string PageTitle => Helper.ResxHelper.Localize("ComingInstrumentsPageTitle");
	}
}
