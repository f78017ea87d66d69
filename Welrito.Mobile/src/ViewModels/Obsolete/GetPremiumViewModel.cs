/*
 * Declares a view model that adds nothing to BaseViewModel.
 */
using Welrito.Mobile.ViewModel;

namespace Welrito.Mobile.ViewModels.Obsolete
{
    public class GetPremiumViewModel : BaseViewModel
    {
    }
}
