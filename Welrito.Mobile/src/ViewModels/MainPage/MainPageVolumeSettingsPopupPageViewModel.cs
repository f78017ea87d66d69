/*
 * Backs the volume settings popup by holding the MainPageSettingsModel passed in through
 * navigation and exposing it as a bindable SettingsModel property. Beyond what the popup base
 * class provides, the class adds no other state or logic.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class MainPageVolumeSettingsPopupPageViewModel : PrismPopupViewModelBase, IInitialize
    {
        private MainPageSettingsModel _settingsModel;
        public MainPageSettingsModel SettingsModel
        {
            get => _settingsModel;
            set => SetProperty(ref _settingsModel, value);
        }

        public MainPageVolumeSettingsPopupPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker,
            IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                  mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Without a SettingsModel parameter the property stays null. SetProperty raises a
            // change notification only when a different value is assigned.
            if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel settingsModel))
            {
                SettingsModel = settingsModel;
            }
        }
    }
}
