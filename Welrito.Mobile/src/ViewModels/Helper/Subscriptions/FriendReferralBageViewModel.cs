/*
 * Exposes one command that sends the user from a region view to the friend pass redemption page.
 */
using System.Windows.Input;
using NLog;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions;

public class FriendReferralBageViewModel : PrismRegionViewModelBase
{
    private ICommand? _navigateToFriendPassRedemptionPageCommand;
    
    /// <summary>
    /// The command is created on first read and cached in the backing field, so every binding gets
    /// the same instance.
    /// </summary>
    public ICommand NavigateToFriendPassPage => _navigateToFriendPassRedemptionPageCommand ??=
        new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToFriendPassPage)),
            () => NavigateAsync("FriendPassRedemptionPage"));
    
    public FriendReferralBageViewModel(BaseServicesProvider baseServicesProvider) : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
    }
}
