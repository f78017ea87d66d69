/*
 * Exposes five navigation commands for the activities tab. Each is built on the first read of its
 * property and cached in a matching backing field. Every command is a BusinessAwareDelegateCommand
 * that receives this view model and a name built from its own property name, and its action awaits
 * NavigationService.NavigateAsync. The constructor only forwards the shared services to
 * PrismTabViewModelBase, which supplies NavigationService and GetCommandName.
 */
using System.Windows.Input;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Refractored.XamForms.PullToRefresh;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.Views.Popups;
using Welrito.Mobile.BehaviorTracking;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities
{
    /// <summary>
    /// Adds no activation handling of its own, so all tab behaviour here comes from
    /// PrismTabViewModelBase.
    /// </summary>
    public class ActivitiesRootViewModel : PrismTabViewModelBase
    {
	    /// <summary>
	    /// These fields start null and are filled only by the ?? assignment in the matching
	    /// property, so each holds at most one command for the view model's lifetime.
	    /// </summary>
	    private ICommand _navigateToChristmasSongsPageCommand;
	    private ICommand _navigateToChallengesPageCommand;
	    private ICommand _navigateToCampaignPageCommand;
	    private ICommand _navigateToDuelPageCommand;
	    private ICommand _navigateToExploreSongsPageCommand;

        /// <summary>
        /// The ?? plus assignment creates the command on the first get and returns the stored one
        /// afterwards; without the assignment every read would build a new command, and a binding
        /// could hold a different instance than the next reader.
        /// </summary>
        public ICommand NavigateToChristmasSongsPageCommand => _navigateToChristmasSongsPageCommand ??
                                                               (_navigateToChristmasSongsPageCommand = new BusinessAwareDelegateCommand(
                                                                   this, 
                                                                   GetCommandName(nameof(NavigateToChristmasSongsPageCommand)), 
                                                                   async () => {
                                                                       // The lambda is async, so the command's action
                                                                       // completes only when the navigation task does; the
                                                                       // name passed to GetCommandName comes from nameof,
                                                                       // so renaming the property also renames the command.
                                                                       await NavigationService.NavigateAsync("ChristmasSongsPage");
                                                                   }));

        public ICommand NavigateToChallengesPageCommand => _navigateToChallengesPageCommand ??
                                                               (_navigateToChallengesPageCommand = new BusinessAwareDelegateCommand(
                                                                    this, 
                                                                    GetCommandName(nameof(NavigateToChallengesPageCommand)), 
                                                                    async () => {
	                                                                    await NavigationService.NavigateAsync("");
                                                                    }));

        /// <summary>
        /// Same lazily cached pattern as the commands above, with the route given as the campaign
        /// page name.
        /// </summary>
        public ICommand NavigateToCampaignPageCommand => _navigateToCampaignPageCommand ??
                                                         (_navigateToCampaignPageCommand = new BusinessAwareDelegateCommand(
                                                             this, GetCommandName(nameof(NavigateToCampaignPageCommand)), 
                                                             async () => {
                                                                 await NavigationService.NavigateAsync("CampaignPage");
                                                             }));



        public ICommand NavigateToDuelPageCommand => _navigateToDuelPageCommand ??
                                                     (_navigateToDuelPageCommand = new BusinessAwareDelegateCommand(
                                                        this, GetCommandName(nameof(NavigateToDuelPageCommand)), 
                                                        async () => {
		                                                    await NavigationService.NavigateAsync("");
	                                                    }));

        public ICommand NavigateToExploreSongsPageCommand => _navigateToExploreSongsPageCommand ??
                                                                     (_navigateToExploreSongsPageCommand = new BusinessAwareDelegateCommand(
                                                                        this, GetCommandName(nameof(NavigateToExploreSongsPageCommand)), 
                                                                        async () => {
		                                                                    await NavigationService.NavigateAsync("");
	                                                                    }));

	    /// <summary>
	    /// All four services go straight to the base class; apart from the cached commands this
	    /// view model keeps no state of its own.
	    /// </summary>
	    public ActivitiesRootViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker) 
		    : base(navigationService, pageDialogService, deviceService, behaviorTracker)
	    {
	    }
    }
}
