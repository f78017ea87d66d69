/*
 * A bottom-sheet view model that, when initialized, fetches two tutorial entries in parallel
 * through the web request manager and exposes them as tappable items. Tapping an item closes the
 * sheet and hands the page below the parameters it needs to open a video page for that tutorial. A
 * second command navigates to a contact page. TutorialItems stays null until InitializeAsync has
 * finished loading, and every item shares the one lazily created tap command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Resources;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.Violin
{
    public class ViolinTunerHelpSheetViewModel : BottomPopupViewModelBase, IInitializeAsync
    {
        private readonly IWebRequestManager _webRequestManager;

        /// <summary>
        /// The order here sets the order of TutorialItems, because Task.WhenAll returns its results
        /// in the order the tasks were added.
        /// </summary>
        private readonly IReadOnlyList<string> _tutorialInternalNames = new List<string> { "how-to-tune-a-string", "change-broken-string" };

        private IList<ViolinTutorialEntryViewModel> _tutorialItems;

        private ICommand _itemTappedCommand;
        private ICommand _reportProblemCommand;

        public IList<ViolinTutorialEntryViewModel> TutorialItems
        {
            get => _tutorialItems;
            private set => SetProperty(ref _tutorialItems, value);
        }

        private ICommand ItemTappedCommand
        {
            // The command is created on first access and passed to every entry view model. It does
            // not open the video itself. Instead it goes back modally with "NextPageParamKey" set
            // to "VideoPage" and a nested parameter set holding a one-item video list built from
            // the entry's VideoUrl, ImageUrl and Title. new Uri throws if VideoUrl is null or not
            // a valid absolute URI.
            get => _itemTappedCommand ?? (_itemTappedCommand = new BusinessAwareDelegateCommand<ViolinTutorialEntryViewModel>(this, GetCommandName(), async (violinTutorialEntry) =>
                await GoBackAsync(
                    new NavigationParameters
                    {
                        {
                            "NextPageParamKey", "VideoPage"
                        },
                        {
                            "NextPageNavParamKey", new NavigationParameters
                            {
                                {
                                    "VideoParamKey", new List<Model.VideoModel>
                                    {
                                        new Model.VideoModel(new Uri(violinTutorialEntry.VideoUrl), violinTutorialEntry.ImageUrl, violinTutorialEntry.Title, false)
                                    }
                                }
                            }
                        }
                    }, useModalNavigation: true).ConfigureAwait(false)));
        }

        public ICommand ReportProblemCommand
        {
            // Created once on first access, like ItemTappedCommand.
            get => _reportProblemCommand ?? (_reportProblemCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), () => NavigateAsync("ContactUsPage")));
        }

        public ViolinTunerHelpSheetViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger, IWebRequestManager webRequestManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
            _webRequestManager = webRequestManager;
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            return LoadDataAsync();
        }

        /// <summary>
        /// Dismissing the sheet by default goes back modally with no parameters, so the page below
        /// gets no next-page request.
        /// </summary>
        protected override Task DefaultGoBackAsync()
        {
            return GoBackAsync(null, useModalNavigation: true);
        }

        private async Task LoadDataAsync()
        {
            var tasks = new List<Task<IWebResult<RestClient.Proxy.Models.ClientTutorialEntry>>>();
            foreach (var tutorialInternalName in _tutorialInternalNames)
            {
                // Each request's cache key combines the class and method path with the tutorial
                // name, so each entry is cached separately. Failures go to the default handlers,
                // which receive a per-tutorial message.
                tasks.Add(_webRequestManager
                          .FetchCached(this, (client, cancellationToken) => client.GetTutorialEntryAsync(tutorialInternalName, cancellationToken), nameof(ViolinTunerHelpSheetViewModel) + "/" + nameof(LoadDataAsync), tutorialInternalName)
                          .WithDefaultFailureHandlers(this, nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage), $"Something went wrong downloading GetTutorialEntryAsync for {tutorialInternalName}")
                          .FetchAsync());
            }

            var tutorialEntry = await Task.WhenAll(tasks).ConfigureAwait(false);
            // The list is replaced as a whole, so SetProperty raises a single change notification
            // for the loaded items.
            TutorialItems = tutorialEntry.Select(tutorialEntry => new ViolinTutorialEntryViewModel(tutorialEntry.Value, ItemTappedCommand)).ToList();
        }
    }
}
