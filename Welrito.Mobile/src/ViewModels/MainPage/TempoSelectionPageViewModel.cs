/*
 * Lets the user change a tempo in BPM within the limits from the main page settings and save it
 * back. OnNavigatedTo loads the current value and the limits from the passed
 * MainPageSettingsModel. The step command adds the tapped amount and clamps the result to the
 * limits, showing a toast at either limit. Saving writes the value into the settings model and
 * goes back.
 */
using System;
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Core.Interfaces;
using Welrito.Mobile.Interfaces.AudioEngine;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Helper;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class TempoSelectionPageViewModel : PrismViewModelBase, INavigatedAware
    {
        private readonly IToastMessenger _messenger;

        /// <summary>
        /// Received on navigation; SaveTempoCommand writes into it, so saving relies on a prior
        /// navigation that carried the model.
        /// </summary>
        private MainPageSettingsModel _mainPageSettingsModel;

        private int _currentBpm;

        private int _minBpm;
        private int _maxBpm;

        public int CurrentBpm
        {
            get { return _currentBpm; }
            set
            {
                SetProperty(ref _currentBpm, value);
            }
        }

        public int MinBpm
        {
            get { return _minBpm; }
            set
            {
                SetProperty(ref _minBpm, value);
            }
        }

        public int MaxBpm
        {
            get { return _maxBpm; }
            set
            {
                SetProperty(ref _maxBpm, value);
            }
        }

        private ICommand _incrementAndDecrementTempoCommand;
        public ICommand IncrementAndDecrementTempoCommand
        {
            get
            {
                return _incrementAndDecrementTempoCommand
                       ?? (_incrementAndDecrementTempoCommand = new BusinessAwareDelegateCommand<string>(this, GetCommandName(), val =>
                       {
                           // The parameter is a signed step given as text, e.g. "5" or "-5";
                           // Convert.ToInt32 turns null into 0 and throws FormatException on
                           // non-numeric text.
                           var valAsInt = Convert.ToInt32(val);
                           // The compound assignment already stores the unclamped sum in
                           // CurrentBpm, and the branches below store the final value. Example:
                           // with limits 40 to 200, current 42 and step -5, the sum is 37, which
                           // is below 40, so CurrentBpm becomes 40 and the minimum toast shows.
                           int newBpm = CurrentBpm += valAsInt;
                           if (newBpm < MinBpm)
                           {
                               CurrentBpm = MinBpm;
                               _messenger.ShortAlert(ResxHelper.Localize("ToastMessageMinimumReached"));
                           }
                           else if (newBpm > MaxBpm)
                           {
                               CurrentBpm = MaxBpm;
                               _messenger.ShortAlert(ResxHelper.Localize("ToastMessageMaximumReached"));
                           }
                           else
                           {
                               // Within the limits the sum is kept as is, e.g. 42 plus 5 gives 47.
                               CurrentBpm = newBpm;
                           }
                       }));
            }
        }

        private ICommand _saveTempoCommand;
        public ICommand SaveTempoCommand
        {
            get
            {
                return _saveTempoCommand
                       ?? (_saveTempoCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
                       {
                           // This is the only place the settings model receives the value, so
                           // leaving the page any other way discards the change.
                           _mainPageSettingsModel.SetCurrentBpm(CurrentBpm);
                           return GoBackAsync();
                       }));
            }
        }

        public TempoSelectionPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IToastMessenger messenger, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _messenger = messenger;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // The settings model arrives under the key SettingsModel, and the starting value comes
            // from its persisted Tune setting.
            if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel settingsModel))
            {
                _mainPageSettingsModel = settingsModel;
                CurrentBpm = _mainPageSettingsModel.UserSettingsModel.PersistentUserSettings.Tune;
                MinBpm = _mainPageSettingsModel.MinBpm;
                MaxBpm = _mainPageSettingsModel.MaxBpm;
            }
            else
            {
                // Without the parameter the error is logged, and the tempo and both limits keep
                // their previous values, zero for a new instance.
                string retrieveErrorMessage = "NavigationParameter SettingsModel not found";
                Logger.Error(new MessageOnlyException(retrieveErrorMessage), retrieveErrorMessage);
            }
        }
    }
}
