/*
 * Drives the main page's settings screen. It shows localized tuning and tempo descriptions and
 * opens the tune calibration, tempo selection and delay calibration pages, giving each one the
 * current settings model. Initialize accepts up to two navigation parameters, a
 * MainPageSettingsModel and a UserSettingsModel. It also subscribes to the UserSettingsModel's
 * PropertyChanged event, so the descriptions refresh whenever a property name ending in Tune or
 * Bpm changes. The descriptions themselves are read through SettingsModel.UserSettingsModel, not
 * through the separate UserSettingsModel property. The free-trial hook hands its check to the
 * injected offer manager.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Settings;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class MainPageSettingsPageViewModel : PrismViewModelBase, IInitialize, IFreeTrialCancellationOfferAware
    {
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        private MainPageSettingsModel _settingsModel;
        private ICommand _navigateToTuneCalibrationPageCommand;
        private ICommand _navigateToTempoSelectionPageCommand;
        private ICommand _navigateToDelayCalibrationPageCommand;
        private ICommand _navigateToHelpPageCommand;
        private bool _isAutoSpeed;
        private UserSettingsModel _userSettingsModel;
        
        /// <summary>
        /// The null-conditional guards only SettingsModel. When no settings model is loaded,
        /// Localize receives a null argument in place of the tune or bpm value.
        /// </summary>
        public string TuneDescription => ResxHelper.Localize("MainPageSettingsPageTuningDescription", SettingsModel?.UserSettingsModel.PersistentUserSettings.Tune);
        public string TempoDescription => ResxHelper.Localize("MainPageSettingsPageTempoDescription", SettingsModel?.UserSettingsModel.VolatileUserSettings.Bpm);

        public MainPageSettingsModel SettingsModel
        {
            get => _settingsModel;
            set
            {
                // Both descriptions are computed from this model, so both are announced again
                // after every set, even when SetProperty found the value unchanged.
                SetProperty(ref _settingsModel, value);
                RaisePropertyChanged(nameof(TuneDescription));
                RaisePropertyChanged(nameof(TempoDescription));
            }
        }

        /// <summary>
        /// Each navigation command is built on first access and then cached. The lambda reads
        /// SettingsModel when it runs, so the target page receives the model that is current when
        /// the command executes, not the one present when the command was created.
        /// </summary>
        public ICommand NavigateToTuneCalibrationPageCommand => _navigateToTuneCalibrationPageCommand ?? (_navigateToTuneCalibrationPageCommand =
            new BusinessAwareDelegateCommand(this, GetCommandName(),
                () => NavigateAsync("TuneCalibrationPage", new NavigationParameters
                     {
                         {"SettingsModel", SettingsModel}
                     })));

        public ICommand NavigateToTempoSelectionPageCommand => _navigateToTempoSelectionPageCommand ?? (_navigateToTempoSelectionPageCommand =
            new BusinessAwareDelegateCommand(this, GetCommandName(),
                () => NavigateAsync("TempoSelectionPopupPage", new NavigationParameters
                {
                    {"SettingsModel", SettingsModel}
                })));

        public ICommand NavigateToDelayCalibrationPageCommand => _navigateToDelayCalibrationPageCommand ?? (_navigateToDelayCalibrationPageCommand =
            new BusinessAwareDelegateCommand(this, GetCommandName(),
                () => NavigateAsync("DelayCalibrationPage", new NavigationParameters
                {
                    {"SettingsModel", SettingsModel}
                })));

        public ICommand NavigateToHelpPageCommand => _navigateToHelpPageCommand ?? (_navigateToHelpPageCommand =
            new BusinessAwareDelegateCommand(this, GetCommandName(),
                () => { }));

        public bool IsAutoSpeed
        {
            get => _isAutoSpeed;
            set => SetProperty(ref _isAutoSpeed, value);
        }

        public UserSettingsModel UserSettingsModel
        {
            get => _userSettingsModel;
            set => SetProperty(ref _userSettingsModel, value);
        }

        public MainPageSettingsPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker,
            IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory,
                mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            // The title is localized once at construction and is not evaluated again afterwards.
            Title = ResxHelper.Localize("MainPageSettingsPageTitle");
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Either parameter may be absent, and then its property stays as it was. The handler
            // below is attached only when a UserSettingsModel arrives.
            if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel settingsModel))
            {
                SettingsModel = settingsModel;
            }

            if (parameters.TryGetValue("UserSettingsModel", out UserSettingsModel userSettingsModel))
            {
                UserSettingsModel = userSettingsModel;
                UserSettingsModel.PropertyChanged += (sender, args) =>
                {
                    // Matching is by suffix, so "Tune" and any longer property name ending in it
                    // trigger the tuning refresh, and the same holds for "Bpm". All other names
                    // are ignored.
                    if (args.PropertyName.EndsWith("Tune"))
                    {
                        RaisePropertyChanged(nameof(TuneDescription));
                    }
                    else if (args.PropertyName.EndsWith("Bpm"))
                    {
                        RaisePropertyChanged(nameof(TempoDescription));
                    }
                };
            }
        }

        /// <summary>
        /// Delegates the check to the injected manager and passes this view model along with it.
        /// </summary>
        public Task OnFreeTrialCancellationCheckTriggeredAsync() => _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
    }
}
