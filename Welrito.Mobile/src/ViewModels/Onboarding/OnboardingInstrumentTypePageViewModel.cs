/*
 * Lets the user pick a specific instrument within the group chosen on the previous page, building
 * on a generic choice base through three overrides. SetItems reads the selected group from the
 * navigation parameters. It sets the display name and page title from a table of localized strings
 * keyed by group internal name, and returns the group's instruments as the choices.
 * ContinueWithSelectionAsync tracks the choice, saves it and tags push notifications. It then ends
 * onboarding or moves to the availability page, depending on the settings flag read by
 * SafeInitialize. These steps repeat the single-instrument branch of the group page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Extensions;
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
    public class OnboardingInstrumentTypePageViewModel : OnboardingChoiceViewModelBase<InstrumentChoiceModel>
    {
        public const  string SelectedInstrumentGroupNavParamKey = "SelectedInstrumentGroupNavParamKey";
        /// <summary>
        /// Maps each group internal name to a pair of display name and page title, in that order.
        /// </summary>
        private readonly Dictionary<string, (string, string)> _instrumentGroupMapping;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly IPushNotificationTagManager _pushNotificationTagManager;
        private bool _isFromSetting;
        private ICommand _navigateToBlogArticleCommand;
        private string _instrumentName;

        public OnboardingInstrumentTypePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                                     IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                                     IMainThreadService mainThreadService, IOnboardingNavigator onboardingNavigator,
                                                     ICurrentInstrumentHelper currentInstrumentHelper,
                                                     IPushNotificationTagManager pushNotificationTagManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                   mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _onboardingNavigator = onboardingNavigator;
            _currentInstrumentHelper = currentInstrumentHelper;
            _pushNotificationTagManager = pushNotificationTagManager;
            // All strings are localized once, when the view model is built. Keys must match group
            // internal names exactly; a group missing here is logged in SetItems and leaves the
            // name and title unset.
            _instrumentGroupMapping = new Dictionary<string, (string, string)>
                                      {
                                          {
                                              "Recorder", (ResxHelper.Localize("RecorderDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeRecorderTitle"))
                                          },
                                          {
                                              "Trumpet", (ResxHelper.Localize("TrumpetDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeTrumpetTitle"))
                                          },
                                          {
                                              "Clarinet", (ResxHelper.Localize("ClarinetDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeClarinetTitle"))
                                          },
                                          {
                                              "Euphonium", (ResxHelper.Localize("EuphoniumDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeEuphoniumTitle"))
                                          },
                                          {
                                              "Flute", (ResxHelper.Localize("FluteDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeFluteTitle"))
                                          },
                                          {
                                              "Horn", (ResxHelper.Localize("HornDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeHornTitle"))
                                          },
                                          {
                                              "Saxophone", (ResxHelper.Localize("SaxophoneDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeSaxophoneTitle"))
                                          },
                                          {
                                              "Trombone", (ResxHelper.Localize("TromboneDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeTromboneTitle"))
                                          },
                                          {
                                              "Tuba", (ResxHelper.Localize("TubaDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeTubaTitle"))
                                          },
                                          {
                                              "Violin", (ResxHelper.Localize("ViolinDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypeViolinTitle"))
                                          },
                                          {
                                              "Piano", (ResxHelper.Localize("PianoDisplayName"), ResxHelper.Localize("OnboardingInstrumentTypePianoTitle"))
                                          }
                                      };
        }

        /// <summary>
        /// SetProperty notifies bindings, so the label updates when SetItems assigns it after
        /// construction.
        /// </summary>
        public string InstrumentName
        {
            get => _instrumentName;
            private set => SetProperty(ref _instrumentName, value);
        }

        /// <summary>
        /// Opens a fixed help article in the browser; the command is created on first access and
        /// then reused.
        /// </summary>
        public ICommand NavigateToBlogArticleCommand => _navigateToBlogArticleCommand ??=
                new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToBlogArticleCommand)), () => OpenInBrowserAsync("https://help.example/hc/articles/4404467325969"));
        
        protected override IReadOnlyList<InstrumentChoiceModel> SetItems(INavigationParameters navigationParameters)
        {
            // Without the group parameter the method returns null and sets neither the name nor
            // the title.
            if (!navigationParameters.TryGetValue<InstrumentGroupChoiceModel>(SelectedInstrumentGroupNavParamKey, out var selectedInstrumentGroup))
            {
                return null;
            }

            // The tuple deconstructs straight into both properties, e.g. Tuba sets InstrumentName
            // to the localized tuba name and Title to the tuba type title.
            if (_instrumentGroupMapping.TryGetValue(selectedInstrumentGroup.InternalName, out var values))
            {
                (InstrumentName, Title) = values;
            }
            else
            {
                // Logged at fatal level only; the group's instruments are still returned, so the
                // list still shows.
                Logger.Fatal($"unknown instrument group {selectedInstrumentGroup.InternalName}");
            }

            return selectedInstrumentGroup.Instruments;
        }

        protected override async Task ContinueWithSelectionAsync(InstrumentChoiceModel selectedItem)
        {
            InstrumentModel instrument = selectedItem.Instrument;
            // The tracking event name depends on whether an instrument group is already
            // configured, as on the group page.
            string path = _currentInstrumentHelper.IsInstrumentGroupPreConfigured() ? "TappedOnInstrumentForInstrumentGroup" : "TappedOnInstrumentWithWindApp";
            Track(new Dictionary<string, object> {{"Instrument", instrument.InternalName}, {"InstrumentGroup", instrument.InstrumentGroupInternalName}}, path);
            // Saving the instrument and adding the push tag run concurrently. A failure in either
            // ends the method before navigating, and later code may run off the UI thread.
            await Task.WhenAll(_currentInstrumentHelper.PersistAsync(instrument),
                               _pushNotificationTagManager.AddInstrumentGroupTagAsync(instrument.InstrumentGroupInternalName)).ConfigureAwait(false);
            // From settings, the rest of onboarding is skipped through the navigator; otherwise
            // the availability question follows.
            if (_isFromSetting)
            {
                await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            }
            else
            {
                await this.NavigateAsync("OnboardingInstrumentAvailabilityPage").ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only reads the settings flag; when it is absent, _isFromSetting stays false.
        /// </summary>
        protected override void SafeInitialize(INavigationParameters navigationParameters)
        {
            if (navigationParameters.TryGetValue("InstrumentSelectionFromSettingKey", out bool isFromSetting))
            {
                _isFromSetting = isFromSetting;
            }
        }
    }
}
