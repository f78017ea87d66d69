/*
 * Drives instrument selection. On navigation it fetches the instrument list, groups instruments by
 * their group, puts the user's current group first and shrinks the others; in preconfigured mode
 * it also activates the current group. Tapping a group makes it the active group, and tapping an
 * instrument selects it. The continue command tracks the choice, persists it through the
 * current-instrument helper and navigates to the target built by the root tab page navigator.
 * Whether the group is preconfigured is read on navigation, and it decides both the continue path
 * and what going back does.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.RootTabPageNavigator;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Resources.Localization;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welrito.Mobile.MobileStorage;
using Welrito.Common;

using static Welrito.Mobile.WebRequestManagement.Api.WebRequestHandlerExtensions;

using RH = Welrito.Mobile.Helper.ResxHelper;

namespace Welrito.Mobile.ViewModels
{
    public class InstrumentSelectionPageViewModel : PrismViewModelBase, INavigatedAware
    {
        /// <summary>
        /// Back navigation sends this under the key "GoBackNavigationParamName", the nameof of the
        /// constant, with the constant's own text as the value.
        /// </summary>
        public const string GoBackNavigationParamName = "InstrumentSelectionPageViewModelGoBackNavigationParamName";

        private readonly IWebRequestManager _webRequestManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IRootTabPageNavigator _rootTabPageNavigator;

        /// <summary>
        /// Assigned only when the group is preconfigured and otherwise left null, which
        /// DefaultGoBackAsync reads as the mode where going back collapses the active group.
        /// </summary>
        private string _preconfiguredInstrumentGroupInternalName;
        /// <summary>
        /// Read from the helper in OnNavigatedTo and false until then, so ContinueCommand takes the
        /// non-preconfigured path before that.
        /// </summary>
        private bool _isInstrumentGroupPreconfigured;
        private InstrumentGroupModel _activeInstrumentGroup;
        private ObservableCollection<InstrumentGroupModel> _instrumentGroups;
        private InstrumentModel _selectedInstrumentModel;
        private ICommand _continueCommand, _onInstrumentTappedCommand, _onInstrumentGroupTappedCommand, _instrumentNotListedCommand;


        #region Properties
        /**
         * Menaing this instrumentGroup should be seen as the active selected one.
         * Alle others should be considered devactivated
         */
        public InstrumentGroupModel ActiveInstrumentGroupModel
        {
            get => _activeInstrumentGroup;
            set
            {
                SetProperty(ref _activeInstrumentGroup, value);
                
                // Clearing the active group also drops the selected instrument, and through the
                // SelectedInstrumentModel setter that hides the continue button.
                if (value is null && SelectedInstrumentModel is not null)
                {
                    SelectedInstrumentModel.IsCurrentInstrument = false;
                    SelectedInstrumentModel = null;
                }
            }
        }

        public ObservableCollection<InstrumentGroupModel> InstrumentGroups
        {
            get => _instrumentGroups;
            set => SetProperty(ref _instrumentGroups, value);
        }

        public InstrumentModel SelectedInstrumentModel
        {
            get => _selectedInstrumentModel;
            set
            {
                // The old flag is cleared before the new one is set, so at most one instrument
                // shows as current; selecting the same instrument again clears and then sets its
                // flag, leaving it true.
                if (_selectedInstrumentModel is not null)
                {
                    _selectedInstrumentModel.IsCurrentInstrument = false;
                }

                if (value is not null)
                {
                    value.IsCurrentInstrument = true;
                }

                SetProperty(ref _selectedInstrumentModel, value);
                // ShowContinueButton is computed from the selection and has no setter, so its
                // change notification must be raised here.
                RaisePropertyChanged(nameof(ShowContinueButton));
            }
        }

        public ICommand ContinueCommand =>
            _continueCommand = _continueCommand ?? new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ContinueCommand)), async () =>
            {
                // Read once so the checks and the persist use the same instrument even if the
                // selection changes during the awaits.
                var instrument = SelectedInstrumentModel;
                if (instrument is null)
                {
                    HandleError(RH.Localize(nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage)),
                        $"Continue command was executed but no instrument selected");
                    return;
                }

                // In preconfigured mode only instruments of the preconfigured group may be
                // persisted; an instrument from any other group ends the command with an
                // exception.
                if (_isInstrumentGroupPreconfigured)
                {
                    if (instrument.InstrumentGroupInternalName == _preconfiguredInstrumentGroupInternalName)
                    {
                        await HandleTappedOnInstrumentForPreconfiguredInstrumentGroupAsync(instrument);
                    }
                    else
                    {
                        throw new Exception($"Selecting a different instrument group as the predefined one is only allowed in wind app. UX flow is fucked up.");
                    }
                }
                else
                {
                    // Both branches track the tap under different event names, then persist and
                    // navigate in the same way.
                    await HandleOnInstrumentTappedWithWindAppAsync(instrument);
                }
            });


        public bool ShowContinueButton => SelectedInstrumentModel is not null;

        /// <summary>
        /// The scale given to every group except the first when the list is built.
        /// </summary>
        public double MinScale => 0.8;

        public ICommand OnInstrumentTappedCommand =>
            _onInstrumentTappedCommand = _onInstrumentTappedCommand ?? new BusinessAwareDelegateCommand<InstrumentModel>(this, GetCommandName(nameof(OnInstrumentTappedCommand)), instrument =>
            {
                SelectedInstrumentModel = instrument;
            });

        public ICommand OnInstrumentGroupTappedCommand =>
            _onInstrumentGroupTappedCommand = _onInstrumentGroupTappedCommand ?? new BusinessAwareDelegateCommand<InstrumentGroupModel>(this, GetCommandName(nameof(OnInstrumentGroupTappedCommand)), activeInstrumentGroupModel =>
            {
                ActiveInstrumentGroupModel = activeInstrumentGroupModel;
            });

        public ICommand InstrumentNotListedCommand =>
            _instrumentNotListedCommand = _instrumentNotListedCommand ?? new BusinessAwareDelegateCommand(this, GetCommandName(nameof(InstrumentNotListedCommand)), async () =>
            {
                try
                {
                    // The current group name is passed to the support email helper; a failure here
                    // or while sending is shown as a generic error rather than thrown.
                    var instrumentGroupInternalName = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();

                    await Helper.SendEmailHelper.MailSender.ContactSupportWithAppInfoAsync(
                        this,
                        RH.Localize(nameof(AppResources.InstrumentSelectionPageContactEmailSubject)),
                        instrumentGroupInternalName: instrumentGroupInternalName);
                }
                catch (Exception ex)
                {
                    HandleError(RH.Localize(nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage)), "Something went wrong writing email for missing instrument", ex);
                }
            });

        #endregion // Properties


        public InstrumentSelectionPageViewModel(
            INavigationService navigationService, 
            IPageDialogService pageDialogService, 
            IDeviceService deviceService, 
            IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IRootTabPageNavigator rootTabPageNavigator)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _webRequestManager = webRequestManager;
            _currentInstrumentHelper = currentInstrumentHelper;
            _rootTabPageNavigator = rootTabPageNavigator;
            Title = RH.Localize(nameof(AppResources.InstrumentSelectionPageTitle));
        }
        
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Being async void, this cannot be awaited by the navigation caller; the exception
        /// rethrown after logging surfaces on the synchronization context instead of in a returned
        /// task.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // get instruments from API
                InstrumentGroups = new ObservableCollection<InstrumentGroupModel>(await GetAllInstrumentsAsync());

                // Get the current instrument selection and update the state of the UI
                _isInstrumentGroupPreconfigured = _currentInstrumentHelper.IsInstrumentGroupPreConfigured();
                // Without preconfiguration no group starts active, so the user picks a group
                // first.
                if (_isInstrumentGroupPreconfigured)
                {
                    _preconfiguredInstrumentGroupInternalName = _currentInstrumentHelper.GetPreconfiguredInstrumentGroupInternalName();
                    var currentInstrumentGroupInternalName = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();

                    // No group is active if the current group name is missing from the fetched list,
                    // including when the fetch fell back to an empty list.
                    ActiveInstrumentGroupModel = InstrumentGroups.FirstOrDefault(i => i.InternalName == currentInstrumentGroupInternalName);
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Something went wrong initializing instrumentSelectionPageViewModel");
                throw;
            }
        }


        // Override DefaultGoBack default behaviour, cause this is the only page, where a view
        // can be revealed with a go back request
        protected override async Task DefaultGoBackAsync()
        {
            // When not preconfigured and a group is expanded, going back only collapses it and
            // stays on the page, which also clears the selected instrument; in every other case
            // the page is left.
            if (string.IsNullOrEmpty(_preconfiguredInstrumentGroupInternalName) && ActiveInstrumentGroupModel is not null)
            {
                // if wind specific instrument was selected and we want to get back
                // collapse the instrument list and show the initial view again.
                ActiveInstrumentGroupModel = null;
            }
            else
            {
                await GoBackAsync(new NavigationParameters
                {
                    { nameof(GoBackNavigationParamName), GoBackNavigationParamName }
                });
            }
        }


        #region logic

        /// <summary>
        /// The optional group name overrides the instrument's own group; both callers in this class
        /// pass only the instrument.
        /// </summary>
        private static Dictionary<string, object> GetTrackingProperties(
            InstrumentModel instrument,
            string userInstrumentGroupInternalName = null)
            => new Dictionary<string, object>
            {
                { "Instrument", instrument.InternalName },
                { "InstrumentGroup", userInstrumentGroupInternalName ?? instrument.InstrumentGroupInternalName }
            };

        private Task HandleTappedOnInstrumentForPreconfiguredInstrumentGroupAsync(InstrumentModel instrument)
        {
            Track(GetTrackingProperties(instrument), "TappedOnInstrumentForInstrumentGroup");
            return PersistInstrumentAsync(instrument);
        }

        private Task HandleOnInstrumentTappedWithWindAppAsync(InstrumentModel instrument)
        {
            Track(GetTrackingProperties(instrument), "TappedOnInstrumentWithWindApp");
            return PersistInstrumentAsync(instrument);
        }
        #endregion // logic

        #region helper

        private async Task PersistInstrumentAsync(InstrumentModel instrument)
        {
            // Persisting comes first because the navigator picks the tabs from the current cached
            // instrument.
            await _currentInstrumentHelper.PersistAsync(instrument);

            // If the navigator finds no cached instrument, it returns its default fallback target.
            var navTarget = await _rootTabPageNavigator.GetRootTabPageNavTargetAsync(this);

            await NavigateAsync(navTarget);
        }

        private async Task<IList<InstrumentGroupModel>> GetAllInstrumentsAsync()
        {
            // Bridges the data callback to a return value; TrySetResult keeps only the first
            // result, so a later callback or the failure fallback below cannot fault the task.
            var instrumentsTcs = new TaskCompletionSource<IList<InstrumentGroupModel>>();

            var success = await _webRequestManager
                .PublicFetchCached(this, (client, cancellationToken) => client.GetInstrumentsWithHttpMessagesAsync(cancellationToken: cancellationToken), nameof(InstrumentSelectionPageViewModel), nameof(GetAllInstrumentsAsync))
                .WithDefaultFailureHandlers(this, nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage), "Something went wrong getting instruments")
                .OnNewDataAsync(async instrumentsFromServer =>
                {
                    try
                    {
                        var instrumentGroupsByInternalName = new Dictionary<string, InstrumentGroupModel>();
                        // Each server item is one instrument carrying its group; for example, alto
                        // and tenor saxophone items in group saxophone plus a trumpet item in
                        // group trumpet yield two group models, with saxophone holding two
                        // instruments.
                        foreach (var instrumentsInstrumentGroup in instrumentsFromServer)
                        {
                            var instrumentGroupInternalName = instrumentsInstrumentGroup.InstrumentGroup.InternalName;
                            if (!instrumentGroupsByInternalName.ContainsKey(instrumentGroupInternalName))
                            {
                                // A group model is created only for the first instrument of that
                                // group, and later instruments of the same group reuse it.
                                instrumentGroupsByInternalName.Add(instrumentGroupInternalName, new InstrumentGroupModel(instrumentsInstrumentGroup.InstrumentGroup));
                            }

                            if (instrumentGroupsByInternalName.TryGetValue(instrumentGroupInternalName, out var instrumentsInstrumentGroupViewModel))
                            {
                                instrumentsInstrumentGroupViewModel.Instruments
                                    .Add(new InstrumentModel(instrumentsInstrumentGroup));
                            }
                            else
                            {
                                var message  = $"tried to add instrument({instrumentsInstrumentGroup.Id}) to instrumentgroup({instrumentsInstrumentGroup.InstrumentGroup.InternalName}), but instrumentgroup not found.";
                                Logger.Error(new MessageOnlyException(message), message);
                            }
                        }

                        var currentInstrumentGroupInternalName = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();
                        var instrumentGroups = instrumentGroupsByInternalName.Values.ToList();
                        // The current group is moved to the front: with groups flute, trumpet,
                        // clarinet and current group trumpet, the list becomes trumpet, flute,
                        // clarinet. A null current name leaves the built order unchanged, and so
                        // does an unknown name, which is also logged.
                        if (currentInstrumentGroupInternalName is not null)
                        {
                            if (instrumentGroupsByInternalName.TryGetValue(currentInstrumentGroupInternalName, out var currentInstrumentGroup))
                            {
                                instrumentGroups.Remove(currentInstrumentGroup);
                                instrumentGroups.Insert(index: 0, currentInstrumentGroup);
                            }
                            else
                            {
                                var message = $"No instrumentgroup found for current app instrument group: {currentInstrumentGroupInternalName}";
                                Logger.Error(new MessageOnlyException(message), message);
                            }
                        }

                        // Every group after the first is drawn at MinScale (0.8); in the example
                        // that is flute and clarinet, while trumpet keeps its own scale.
                        instrumentGroups
                            .Skip(1)
                            .ForEach(i =>
                            {
                                i.Scale = MinScale;
                            });

                        instrumentsTcs.TrySetResult(instrumentGroups);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building the list is reported to the user, and the
                        // method still completes.
                        HandleError(RH.Localize(nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage)), "Loading instruments failed", ex);

                        instrumentsTcs.TrySetResult(new List<InstrumentGroupModel>()); // Continue with empty list, because user may not change this at all and can check instruments the next time
                    }
                })
                .FetchAsync();

            // Prevent waiting forever for new data if request failed and other data already has been processed to close running tasks
            if (!success)
            {
                instrumentsTcs.TrySetResult(new List<InstrumentGroupModel>()); // Continue with empty list, because user may not change this at all and can check instruments the next time
            }

            // Completes with the grouped list, or with an empty list when building failed or the
            // fetch reported failure; an empty list leaves InstrumentGroups empty and, in
            // preconfigured mode, leaves no group active.
            return await instrumentsTcs.Task;
        }
        #endregion // helper
    }
}
