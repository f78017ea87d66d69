/*
 * Shows a page that lists public app store entries. When navigation to the page begins, it fetches
 * the public app store instances through the public cached path. The new-data handler finds the
 * instance whose instrument group matches App.Settings.InstrumentGroupInternalName and builds the
 * localized title from it, then fills PublicAppStoreInstances with a model for every fetched
 * instance. Tapping an item opens its AppStoreUrl through the device service. Confirming stores
 * true under HasTaltatraAppSplitHintPageBeenConfirmedCacheKey in Akavache's LocalMachine cache and
 * then navigates back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Akavache;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels
{
    public class TaltatraAppSplitHintPageViewModel : PrismViewModelBase, INavigatingAware
    {
        private readonly IWebRequestManager _webRequestManager;
        /// <summary>
        /// Kept in a field because ItemTappedCommand calls OpenUri on it.
        /// </summary>
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Being public, the key is visible outside this class; ConfirmationCommand writes true
        /// under it.
        /// </summary>
        public const string HasTaltatraAppSplitHintPageBeenConfirmedCacheKey = "InstrumentGroupInternalNameForOldTaltatraAppCacheKey";

        /// <summary>
        /// Stays null until a load succeeds, and also stays null when no instance matches the
        /// configured instrument group.
        /// </summary>
        private ObservableCollection<PublicAppStoreInstanceModel> _publicAppStoreInstances;
        private ICommand _itemTappedCommand;
        private ICommand _confirmationCommand;

        public ObservableCollection<PublicAppStoreInstanceModel> PublicAppStoreInstances
        {
            get => _publicAppStoreInstances;
            set => SetProperty(ref _publicAppStoreInstances, value);
        }

        public ICommand ItemTappedCommand
        {
            get
            {
                // Created once, on the first read. A null model, or an AppStoreUrl that the Uri
                // constructor rejects, throws inside the try. The catch logs the exception and the
                // URL read so far, so the error does not escape the command.
                return _itemTappedCommand ?? (_itemTappedCommand = new BusinessAwareDelegateCommand<PublicAppStoreInstanceModel>(
                           this,
                           GetCommandName(),
                           publicAppStoreInstanceModel =>
                           {
                               string appStoreUrl = "";
                               try
                               {
                                   appStoreUrl = publicAppStoreInstanceModel.AppStoreUrl;

                                   _deviceService.OpenUri(new Uri(appStoreUrl));
                               }
                               catch (Exception exception)
                               {
                                   Logger.Error(exception, "Opening Uri for AppStoreUrl ({0}) failed", appStoreUrl);
                               }
                           }));
            }
        }

        public ICommand ConfirmationCommand
        {
            get
            {
                // The flag is awaited into the cache before GoBackAsync runs, so it is stored
                // before the page is left.
                return _confirmationCommand ?? (_confirmationCommand = new BusinessAwareDelegateCommand(this,
                           GetCommandName(),
                           async () =>
                           {
                               await BlobCache
                                    .LocalMachine
                                    .InsertObject(
                                        HasTaltatraAppSplitHintPageBeenConfirmedCacheKey,
                                        true);

                               await NavigationService.GoBackAsync();
                           }));
            }
        }

        public TaltatraAppSplitHintPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker)
        {
            _deviceService = deviceService;
            _webRequestManager = webRequestManager;
        }
        
        /// <summary>
        /// Starts the load as soon as navigation to this page begins.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            await LoadAppstoreInstances();
        }
        
        private async Task LoadAppstoreInstances()
        {
            await _webRequestManager
                .PublicFetchCached(
                    async client => await client.GetPublicAppStoreInstancesByPlatformWithHttpMessagesAsync(),
                    nameof(TaltatraAppSplitHintPageViewModel),
                    nameof(LoadAppstoreInstances))
                .WithDefaultFailureHandlers(
                    this,
                    "Something went wrong getting public appstore instances")
                .OnNewDataSynchronous(publicAppstoreInstances =>
                {
                    try
                    {
                        // A count other than 9 is only logged, and the list is still processed.
                        if (publicAppstoreInstances.Count != 9)
                        {
                            Logger.Error("Retrieved less/more publicAppstoreInstances(#{0}) than expected.", publicAppstoreInstances.Count);
                        }

                        // Matches on the instrument group's internal name. If several instances
                        // match, the first one is used for the title.
                        var publicAppstoreInstance = publicAppstoreInstances.FirstOrDefault(p => p.InstrumentGroup.InternalName ==
                                                                                                 App.Settings.InstrumentGroupInternalName);

                        // With no match, the title and the list are both left unchanged.
                        if (publicAppstoreInstance == null)
                        {
                            Logger.Fatal("No PublicAppstoreInstance found for configured instrumentGroupInternalName ({0})",
                                App.Settings.InstrumentGroupInternalName);
                            return;
                        }

                        var publicAppstoreInstanceModel = new PublicAppStoreInstanceModel(publicAppstoreInstance);

                        // Only the matched instance feeds the title, by passing its
                        // InstrumentGroupName as the format argument.
                        Title = ResxHelper.Localize(nameof(Resources.TaltatraAppSplitHintPageTitle), publicAppstoreInstanceModel.InstrumentGroupName);

                        // Builds the list from every fetched instance, not only the matched one.
                        // It replaces the whole collection so that SetProperty notifies the view.
                        PublicAppStoreInstances = new ObservableCollection<PublicAppStoreInstanceModel>(
                            publicAppstoreInstances.Select(p => new PublicAppStoreInstanceModel(p)));

                    }
                    catch (Exception exception)
                    {
                        HandleError(
                            ResxHelper.Localize(nameof(Resources.ApplicationAnUnexpectedErrorOccuredMessage)),
                            $"Handling result of webrequest ({nameof(IWelritoAppRestClient.GetPublicAppStoreInstancesByPlatformWithHttpMessagesAsync)}) failed",
                            exception);
                    }
                })
                .FetchAsync();
        }
    }
}
