/*
 * Shows a list of onboarding choices that are loaded asynchronously and lets the user pick exactly
 * one. InitializeAsync first runs the SafeInitializeAsync hook, then takes its items from
 * SetItemsAsync and stores them in Choices. SelectItemCommand marks the tapped item as the only
 * selected one and refreshes IsValid. ContinueCommand goes on only when IsValid is true, and then
 * hands the selected item to ContinueWithSelectionAsync. All of these read and write the same
 * _choices list.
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
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    /// <summary>
    /// Async version of the choice base class: items load through SetItemsAsync under
    /// IInitializeAsync.
    /// </summary>
    public abstract class OnboardingChoiceViewModelAsyncBase<T> : OnboardingViewModelBase, IInitializeAsync,
        IOnboardingChoice
        where T : OnboardingChoiceModel
    {
        /// <summary>
        /// Stays null until InitializeAsync assigns it. Choices, IsValid, SelectItemAsync and
        /// ContinueAsync all read this one list.
        /// </summary>
        private IReadOnlyList<T> _choices;
        private ICommand _selectItemCommand;
        private ICommand _continueCommand;

        protected abstract Task ContinueWithSelectionAsync(T selectedItem);

        protected abstract Task<IReadOnlyList<T>> SetItemsAsync(INavigationParameters navigationParameters);

        public IReadOnlyList<T> Choices
        {
            get => _choices;
            private set => SetProperty(ref _choices, value);
        }

        /// <summary>
        /// Gives the list as the base model type for the interface. Each read builds a new list,
        /// and the result is null while _choices is null.
        /// </summary>
        IReadOnlyList<OnboardingChoiceModel> IOnboardingChoice.Choices => _choices?.Cast<OnboardingChoiceModel>().ToList();


        /// <summary>
        /// Built on first read and cached, so every later read returns the same command instance.
        /// </summary>
        public ICommand SelectItemCommand => _selectItemCommand
                                             ?? (_selectItemCommand = new TrackableDelegateCommand<T>(this,
                                                 GetCommandName(nameof(SelectItemCommand)),
                                                 SelectItemAsync));

        /// <summary>
        /// True when at least one item is selected. A null or empty list gives false.
        /// </summary>
        public bool IsValid => Choices?.FirstOrDefault(x => x.IsSelected) != null;

        /// <summary>
        /// Built lazily and cached like SelectItemCommand. When nothing is selected, the delegate
        /// returns a completed task, so pressing continue does nothing.
        /// </summary>
        public override ICommand ContinueCommand => _continueCommand ?? (_continueCommand =
                                                        new BusinessAwareDelegateCommand(this,
                                                            GetCommandName(nameof(ContinueCommand)), () =>
                                                            {
                                                                if (!IsValid)
                                                                {
                                                                    return Task.CompletedTask;
                                                                }

                                                                return ContinueAsync();
                                                            }));

        protected OnboardingChoiceViewModelAsyncBase(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService, Logger logger,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService,
            deviceService, behaviorTracker, authManager, mobileStorageFactory,
            mainThreadService, logger, environmentProvider)
        {
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                // As in the sync base class, an exception here shows an error and goes back.
                await SafeInitializeAsync(parameters);
                // Runs after SafeInitializeAsync, so an override can rely on any state that the
                // hook set up.
                var choices = await SetItemsAsync(parameters);
                // A null or empty result is assigned as is, and IsValid then stays false.
                Choices = choices;
            }
            catch (Exception e)
            {
                // Also catches failures from SafeInitializeAsync and SetItemsAsync. Choices is
                // then left unassigned, which means it stays null on a first initialization.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "failed when initializing", e,
                    () => { DefaultGoBackAsync(); });
            }
        }

        protected sealed override Task ContinueAsync()
        {
            // Only reached through ContinueCommand, which checks IsValid first.
            return ContinueWithSelectionAsync(Choices.First(x => x.IsSelected));
        }

        /// <summary>
        /// Single selection, as in the sync base class; completes synchronously but returns a Task
        /// so overrides can await.
        /// </summary>
        protected virtual Task SelectItemAsync(T selectedItem)
        {
            // Reselecting the current item does nothing, so the selection cannot be cleared.
            if (selectedItem.IsSelected)
            {
                return Task.CompletedTask;
            }

            // For example, with items A, B and C and A selected, picking C sets A to false, B to
            // false and C to true. Items are matched with Equals.
            foreach (var option in _choices)
            {
                option.IsSelected = Equals(selectedItem, option);
            }

            // Raised by hand because IsValid is computed from the items' flags, and the Choices
            // setter does not run here.
            RaisePropertyChanged(nameof(IsValid));

            return Task.CompletedTask;
        }

        /// <summary>
        /// An empty hook by default. Overrides run inside the try block in InitializeAsync, so
        /// anything they throw reaches HandleError.
        /// </summary>
        protected virtual Task SafeInitializeAsync(INavigationParameters navigationParameters)
        {
            return Task.CompletedTask;
        }
    }
}
