/*
 * Lets the user pick one instrument group from collections passed in by the previous page.
 * Depending on the pick, it then drills down to a type page or saves the instrument and moves on.
 * Initialize reads the collections from the navigation parameters and wraps each one in a choice
 * model. If they are missing or empty, or reading them fails, an error is shown whose callback
 * navigates back. The select command keeps exactly one item flagged as selected. ContinueAsync
 * branches on how many instruments the selection holds, and a flag set from settings decides
 * whether a single choice ends onboarding or leads to the availability question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.PushNotificationTagManagement;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingInstrumentGroupPageViewModel : OnboardingViewModelBase, IInitialize
    {
        /// <summary>
        /// Public so that the page navigating here can pass the group collections under the same
        /// key.
        /// </summary>
        public const string AllInstrumentGroupsNavParamKey = "AllInstrumentGroupsNavParamKey";
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly IPushNotificationTagManager _pushNotificationTagManager;
        /// <summary>
        /// True when the selection was started from settings. It is forwarded to the type page and
        /// decides where a single-instrument choice leads.
        /// </summary>
        private bool _isFromSetting;
        /// <summary>
        /// The one choice currently flagged as selected, or null before the first tap; IsValid and
        /// ContinueAsync both depend on it.
        /// </summary>
        private InstrumentGroupChoiceModel _selectedItem;
        private IReadOnlyList<InstrumentGroupCollectionChoiceModel> _choices;
        private ICommand _instrumentNotListedCommand;
        private ICommand _selectItemCommand;

        public OnboardingInstrumentGroupPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                                                      IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
                                                      IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
                                                      ICurrentInstrumentHelper currentInstrumentHelper,
                                                      IOnboardingNavigator onboardingNavigator,
                                                      IPushNotificationTagManager pushNotificationTagManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                   mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _currentInstrumentHelper    = currentInstrumentHelper;
            _onboardingNavigator        = onboardingNavigator;
            _pushNotificationTagManager = pushNotificationTagManager;
        }

        /// <summary>
        /// Becomes true on the first selection and then stays true, because the select command
        /// never clears the selection.
        /// </summary>
        public bool IsValid => _selectedItem != null;

        public IReadOnlyList<InstrumentGroupCollectionChoiceModel> Choices
        {
            get => _choices;
            // SetProperty raises the change notification, so a bound list refreshes when
            // Initialize fills it.
            private set => SetProperty(ref _choices, value);
        }

        /// <summary>
        /// Opens a fixed help article in the browser for users whose instrument is not among the
        /// choices.
        /// </summary>
        public ICommand InstrumentNotListedCommand => _instrumentNotListedCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(InstrumentNotListedCommand)),
                                                                                                                       () => OpenInBrowserAsync("https://help.example/hc/articles/360017715077"));

        public ICommand SelectItemCommand => _selectItemCommand ??= new BusinessAwareDelegateCommand<InstrumentGroupChoiceModel>(this, GetCommandName(nameof(SelectItemCommand)),
                                                                                                                                 selectedItem =>
                                                                                                                                 {
                                                                                                                                     // Tapping the item that is already selected does
                                                                                                                                     // nothing, so a selection cannot be toggled off.
                                                                                                                                     if (Equals(selectedItem, _selectedItem))
                                                                                                                                     {
                                                                                                                                         return;
                                                                                                                                     }

                                                                                                                                     // Clears the old flag first so that at most one item
                                                                                                                                     // shows as selected, e.g. tapping B after A leaves
                                                                                                                                     // only B flagged.
                                                                                                                                     if (_selectedItem != null)
                                                                                                                                     {
                                                                                                                                         _selectedItem.IsSelected = false;
                                                                                                                                     }

                                                                                                                                     selectedItem.IsSelected = true;
                                                                                                                                     _selectedItem           = selectedItem;

                                                                                                                                     // IsValid is computed rather than stored, so its
                                                                                                                                     // change has to be raised by hand for bound controls
                                                                                                                                     // to update.
                                                                                                                                     RaisePropertyChanged(nameof(IsValid));
                                                                                                                                 });

        public void Initialize(INavigationParameters parameters)
        {
            try
            {
                // The flag is optional; when it is absent, _isFromSetting keeps its default of
                // false.
                if (parameters.TryGetValue("InstrumentSelectionFromSettingKey", out bool isFromSetting))
                {
                    _isFromSetting = isFromSetting;
                }

                // A missing key, a null list and an empty list all go to the same error branch.
                if (parameters.TryGetValue(AllInstrumentGroupsNavParamKey, out IReadOnlyList<InstrumentGroupCollectionModel> items) && items != null && items.Count > 0)
                {
                    Choices = items.Select(t => new InstrumentGroupCollectionChoiceModel(t)).ToList();
                }
                else
                {
                    // The callback navigates back, so the user is not left on a page with nothing
                    // to choose.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "items not passed", () =>
                                                                                                                                   {
                                                                                                                                       DefaultGoBackAsync();
                                                                                                                                   });
                }
            }
            catch (Exception e)
            {
                // Exceptions from reading the parameters or building the choices get the same
                // message and back navigation, and the exception itself is also passed to the
                // handler.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "failed when initializing", e, () =>
                                                                                                                                            {
                                                                                                                                                DefaultGoBackAsync();
                                                                                                                                            });
            }
        }

        /// <summary>
        /// Reads _selectedItem without a null check, so it relies on a selection having been made
        /// first.
        /// </summary>
        protected override async Task ContinueAsync()
        {
            // can happen when selected item contains multiple instruments
            if (_selectedItem.Instruments.Count > 1)
            {
                // The string keys match those read by OnboardingInstrumentTypePageViewModel: the
                // whole selected group plus the settings flag.
                await this.NavigateAsync("OnboardingInstrumentTypePage", new NavigationParameters {{"SelectedInstrumentGroupNavParamKey", _selectedItem}, {"InstrumentSelectionFromSettingKey", _isFromSetting} });
            }
            else
            {
                // With a single instrument in the group, the type page is skipped and that
                // instrument is taken directly.
                InstrumentModel instrument = _selectedItem.Instruments[0].Instrument;
                // The tracking event name depends on whether an instrument group is already
                // configured.
                string          path       = _currentInstrumentHelper.IsInstrumentGroupPreConfigured() ? "TappedOnInstrumentForInstrumentGroup" : "TappedOnInstrumentWithWindApp";
                Track(new Dictionary<string, object> {{"Instrument", instrument.InternalName}, {"InstrumentGroup", instrument.InstrumentGroupInternalName}}, path);
                // Saving the instrument and adding the push tag run concurrently, and navigation
                // waits for both. A failure in either ends the method before any navigation, and
                // because of ConfigureAwait(false) the code after this may run off the UI thread.
                await Task.WhenAll(_currentInstrumentHelper.PersistAsync(instrument),
                                   _pushNotificationTagManager.AddInstrumentGroupTagAsync(instrument.InstrumentGroupInternalName)).ConfigureAwait(false);
                // From settings, the navigator takes the user straight to the end of onboarding;
                // otherwise the availability question comes next.
                if (_isFromSetting)
                {
                    await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
                }
                else
                {
                    await this.NavigateAsync("OnboardingInstrumentAvailabilityPage").ConfigureAwait(false);
                }
            }
        }
    }
}
