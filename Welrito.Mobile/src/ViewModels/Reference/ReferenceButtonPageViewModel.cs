/*
 * A sample button page view model. ContinueCommand shows a short toast with its string parameter,
 * or a fixed fallback text when the parameter is null or empty. The constructor sets
 * SpecialOfferSubHeadline once, with a random number appended. The free-trial cancellation check
 * is forwarded to the offer manager with this view model as the argument.
 */
using System;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Common;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Reference
{
    public class ReferenceButtonPageViewModel : PrismViewModelBase, IFreeTrialCancellationOfferAware
    {
        /// <summary>
        /// One Random per view model instance. It is used only for the subheadline suffix.
        /// </summary>
        private readonly Random _rand = new Random();
        private readonly IToastMessenger _toastMessenger;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        private ICommand _continueCommand;
        /// <summary>
        /// The command is created on first access and cached by ??=, so every binding gets the same
        /// instance. GetCommandName() is evaluated once, at that first access.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand<string>(this, GetCommandName(), s =>
        {
            // A missing command parameter (null) and an empty string both fall back to the sample
            // text.
            if (string.IsNullOrEmpty(s))
                s = "sampletext";

            _toastMessenger.ShortAlert(s);
        });

        private string _specialOfferSubHeadline;
        public string SpecialOfferSubHeadline
        {
            get => _specialOfferSubHeadline;
            set => SetProperty(ref _specialOfferSubHeadline, value);
        }

        public ReferenceButtonPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IToastMessenger toastMessenger,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _toastMessenger = toastMessenger;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;

            // Next(100) yields 0 to 99, giving for example "This is a test42".
            SpecialOfferSubHeadline = $"This is a test{_rand.Next(100)}";
        }

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }
}
