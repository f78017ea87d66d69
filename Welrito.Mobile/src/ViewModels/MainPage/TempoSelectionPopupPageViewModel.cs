/*
 * Popup for choosing a practice tempo of 60, 80 or 100 percent. On navigation it reads the shared
 * settings model and preselects the option nearest its current BPM percentage. Picking an option
 * through the command writes the matching fraction back into that same model, so the caller sees
 * the change without a return parameter. Setting the index is the only path that updates the
 * model, and only when the index actually changes and lies within the speed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tuner;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class TempoSelectionPopupPageViewModel : PrismPopupViewModelBase, INavigatedAware
    {
        private MainPageSettingsModel _mainPageSettingsModel;

        /// <summary>
        /// Percentages of the base tempo; the order matters because the command passes positions
        /// and OnNavigatedTo compares against positions 0 to 2.
        /// </summary>
        private readonly int[] _speeds = new[] {60, 80, 100};
        public IReadOnlyList<int> Speeds => _speeds;

        private ICommand _selectTempoCommand;
        public ICommand SelectTempoCommand => _selectTempoCommand ??= new BusinessAwareDelegateCommand<string>(
            this,
            GetCommandName(nameof(SelectTempoCommand)),
            index =>
            {
                // The view passes the index as text; a non-numeric string makes int.Parse throw
                // here.
                SelectedTempoIndex = int.Parse(index);
            });

        /// <summary>
        /// -1 means nothing is selected, so the first assignment of 0 still counts as a change.
        /// </summary>
        private int _selectedTempoIndex = -1;
        public int SelectedTempoIndex
        {
            get => _selectedTempoIndex;
            private set
            {
                // SetProperty returns false when the value is unchanged, so choosing the already
                // selected option does not rewrite the model.
                if (!SetProperty(ref _selectedTempoIndex, value))
                {
                    return;
                }

                // An out-of-range index, such as -1 from a failed IndexOf, is stored but not
                // applied to the model.
                if (value < 0 || value >= Speeds.Count)
                {
                    return;
                }

                int value2 = Speeds[value];
                
                SetBpmWithPercentage(value2);
            }
        }

        public TempoSelectionPopupPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider) 
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
        }

        #region Navigation Interfaces

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without this parameter only an error is logged and nothing is preselected.
            if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel value))
            {
                _mainPageSettingsModel = value;

                try
                {
                    // Example: 92.6 rounds to 93, which is above 80, so the pair 80 and 100 is
                    // searched. Anything at or below 60, including zero or negative values,
                    // selects index 0.
                    int currentSpeed = (int)Math.Round(_mainPageSettingsModel.BpmSpeedPercentage);

                    if (currentSpeed <= Speeds[0])
                    {
                        SelectedTempoIndex = 0;
                    }
                    else
                    {
                        int lowerBound;
                        int upperBound;
                        
                        // Values above 100 also fall into the upper pair, so they resolve between
                        // 80 and 100.
                        if (currentSpeed <= Speeds[1])
                        {
                            lowerBound = Speeds[0];
                            upperBound = Speeds[1];
                        }
                        else
                        {
                            lowerBound = Speeds[1];
                            upperBound = Speeds[2];
                        }

                        int nearest = MathHelper.GetNearestValue(lowerBound, upperBound, currentSpeed);
                        // IndexOf maps the chosen value back to its position; setting the index
                        // then writes that tempo into the model again.
                        SelectedTempoIndex = Speeds.IndexOf(nearest);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Failed process OnNavigatedTo");
                }
            }
            else
            {
                string infoMsg = "NavigationParameter SettingsModel not found";
                Logger.Error(new SettingsModelNavigationParameterNotFoundException(infoMsg), infoMsg);
            }
        }

        #endregion

        private void SetBpmWithPercentage(int speedPercentage)
        {
            // Converts the whole percentage to a fraction, for example 80 becomes 0.8.
            float percentage = speedPercentage / 100f;
            _mainPageSettingsModel.SetAssessmentBpm(percentage);
        }
    }
}
