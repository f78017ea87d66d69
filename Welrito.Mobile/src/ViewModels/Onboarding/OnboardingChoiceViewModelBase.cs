/*
 * Generic base for onboarding pages where the user picks exactly one option from a list.
 * Initialize runs the SafeInitialize hook, then asks the subclass for its items through SetItems.
 * If there are no items or a step throws, it shows an error and goes back. SelectItemCommand keeps
 * a single selection and refreshes IsValid. ContinueCommand does nothing until IsValid is true,
 * then passes the selected item to the subclass's ContinueWithSelectionAsync.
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
    public abstract class OnboardingChoiceViewModelBase<T> : OnboardingViewModelBase, IInitialize, IOnboardingChoice
        where T : OnboardingChoiceModel
    {
        private IReadOnlyList<T> _choices;
        private ICommand _selectItemCommand;
        private ICommand _continueCommand;

        /// <summary>
        /// Receives the single selected item. The subclass decides what to record and where to
        /// navigate.
        /// </summary>
        protected abstract Task ContinueWithSelectionAsync(T selectedItem);

        protected abstract IReadOnlyList<T> SetItems(INavigationParameters navigationParameters);

        public IReadOnlyList<T> Choices
        {
            get => _choices;
            private set => SetProperty(ref _choices, value);
        }

        /// <summary>
        /// Exposes the choices as the base model type through the non-generic interface. It returns
        /// a new list on each access, and null before Initialize has set the choices.
        /// </summary>
        IReadOnlyList<OnboardingChoiceModel> IOnboardingChoice.Choices => _choices?.Cast<OnboardingChoiceModel>().ToList();


        public ICommand SelectItemCommand => _selectItemCommand
                                             ?? (_selectItemCommand = new BusinessAwareDelegateCommand<T>(this,
                                                 GetCommandName(nameof(SelectItemCommand)),
                                                 SelectItem));

        /// <summary>
        /// True when at least one choice is selected. SelectItem keeps that count at most one.
        /// </summary>
        public bool IsValid => Choices?.FirstOrDefault(x => x.IsSelected) != null;

        /// <summary>
        /// Continuing with no selection is silently ignored, which also guarantees that
        /// ContinueAsync finds a selected item.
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

        protected OnboardingChoiceViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService, Logger logger,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService,
            deviceService, behaviorTracker, authManager, mobileStorageFactory,
            mainThreadService, logger, environmentProvider)
        {
        }

        /// <summary>
        /// A null or empty item list from SetItems counts as an error, just like an exception from
        /// either step. In both cases Choices stays unset and the page goes back.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            try
            {
                SafeInitialize(parameters);
                var choices = SetItems(parameters);

                if (choices == null || choices.Count == 0)
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "items not passed",
                        () => { DefaultGoBackAsync(); });

                    return;
                }

                Choices = choices;
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "failed when initializing", e,
                    () => { DefaultGoBackAsync(); });
            }
        }

        protected sealed override Task ContinueAsync()
        {
            // First throws if nothing is selected. Callers reach this only through
            // ContinueCommand, which checks IsValid first.
            return ContinueWithSelectionAsync(Choices.First(x => x.IsSelected));
        }

        /// <summary>
        /// Tapping the already-selected item changes nothing. Any other tap selects it and clears
        /// every other option, compared with Equals.
        /// </summary>
        protected virtual void SelectItem(T selectedItem)
        {
            if (selectedItem.IsSelected)
            {
                return;
            }

            foreach (var option in _choices)
            {
                option.IsSelected = Equals(selectedItem, option);
            }

            RaisePropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// Hook that runs before SetItems, inside the same error handling.
        /// </summary>
        protected virtual void SafeInitialize(INavigationParameters navigationParameters)
        {
        }
    }
}
