/*
 * Backs a popup that lets the user switch the backing track on or off, or stop the popup from
 * showing again. Initialize takes the settings object from the "UserSettingsModel" navigation
 * parameter. BackingTrackActive reads and writes that object's persistent accompaniment settings.
 * The command stores a local flag and then closes the popup.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Settings;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class MainPageAudioRecognitionIssuePopupPageViewModel : PrismPopupViewModelBase, IInitialize
    {
        /// <summary>
        /// Stays null until Initialize receives a UserSettingsModel parameter, and the members
        /// below treat null as meaning no settings are loaded.
        /// </summary>
        private UserSettingsModel _userSettingsModel;
        private ICommand _dontShowAgainCommand;

        public ICommand DontShowAgainCommand =>
            _dontShowAgainCommand ?? (_dontShowAgainCommand = new BusinessAwareDelegateCommand(this, GetCommandName(),
                async () =>
                {
                    // The flag goes into local storage under a fixed key before the popup closes
                    // through GoBackAsync.
                    MobileStorageFactory.LocalStorage.SetBool("dontShowRecognitionIssuePopupStorageKey", true);
                    await GoBackAsync().ConfigureAwait(false);
                }));

        public bool BackingTrackActive
        {
            // Reads true only when settings are loaded and AccompanimentVolumeOff is false. The
            // setter maps true to volume 100 and false to 0, and it does nothing while no settings
            // are loaded.
            get => _userSettingsModel?.PersistentUserSettings != null && !_userSettingsModel.PersistentUserSettings.AccompanimentVolumeOff;
            set
            {
                if (_userSettingsModel?.PersistentUserSettings != null)
                {
                    _userSettingsModel.PersistentUserSettings.AccompanimentVolume = value ? 100 : 0;
                }
            }
        }

        public MainPageAudioRecognitionIssuePopupPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker,
            IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                  mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
        }

        public void Initialize(INavigationParameters parameters)
        {
            if (!parameters.TryGetValue("UserSettingsModel", out UserSettingsModel userSettingsModel))
            {
                return;
            }

            _userSettingsModel = userSettingsModel;
            // BackingTrackActive has no field of its own, so bound views must be told to read it
            // again once the settings arrive. If the parameter is missing, the property keeps
            // reporting false.
            RaisePropertyChanged(nameof(BackingTrackActive));
        }
    }
}
