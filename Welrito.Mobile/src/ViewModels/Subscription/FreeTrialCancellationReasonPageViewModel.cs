/*
 * Shows a survey of why a free trial was cancelled, then hands the user on to a subscription offer
 * popup. The constructor builds five localized reason choices in shuffled order.
 * SelectedItemCommand keeps exactly one choice marked and enables continuing. OnContinueCommand
 * records the answer in local storage and as user properties, leaves this page, registers a
 * referrer, and opens "OfferSubscriptionPopupPage" with the offer product. That product is the one
 * Initialize read from the navigation parameters, so Initialize must run before continuing for the
 * popup to receive it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Ordinal;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class FreeTrialCancellationReasonPageViewModel : PrismViewModelBase, IInitialize
    {
        /// <summary>
        /// User property name under which the chosen reason's Value is sent to the behavior
        /// tracker.
        /// </summary>
        private const string FreeTrialCancellationReasonParamKey = "FreeTrialCancellationReason";
        /// <summary>
        /// User property name under which the chosen reason's Ordinal is sent alongside the Value.
        /// </summary>
        private const string FreeTrialCancellationReasonOrdinalParamKey = "FreeTrialCancellationReasonOrdinal";
        /// <summary>
        /// Public local-storage key that is set to true once a reason has been submitted, so other
        /// code can check whether the survey was already answered.
        /// </summary>
        public const string AnsweredKey = "FreeTrialCancellationReasonPageAnswered";

        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        public IReadOnlyList<QuestionChoiceModel> ItemsModels { get; }

        private SpecialOfferProductModel _offerProduct;

        /// <inheritdoc />
        public FreeTrialCancellationReasonPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory,
                mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
            // The list is shuffled before AssignOrdinals runs, so whatever ordinals it assigns
            // apply to this instance's shuffled order. Each new view model can present the reasons
            // in a different order.
            ItemsModels = new List<QuestionChoiceModel>{
                new QuestionChoiceModel()
                {
                    // Name is the localized display text. Value is the fixed, language-independent
                    // string that ends up in tracking.
                    Name = ResxHelper.Localize("FreeTrialCancellationReasonPageTooExpensive"),
                    Value = "tooexpensive",
                },
                new QuestionChoiceModel()
                {
                    Name = ResxHelper.Localize("FreeTrialCancellationReasonPageAfraidOfCharge"),
                    Value = "afraidofcharge"
                },
                new QuestionChoiceModel()
                {
                    Name = ResxHelper.Localize("FreeTrialCancellationReasonPageNoInstrument"),
                    Value = "noinstrument"
                },
                new QuestionChoiceModel()
                {
                    Name = ResxHelper.Localize("FreeTrialCancellationReasonPageUnhappy"),
                    Value = "unhappy"
                },
                new QuestionChoiceModel()
                {
                    Name = ResxHelper.Localize("FreeTrialCancellationReasonPageUseOtherMethod"),
                    Value = "useothermethod"
                }
            }.Shuffle().AssignOrdinals();
        }

        private ICommand _selectedItemCommand;

        /// <summary>
        /// selects the chosen item and unselects all other items
        /// </summary>
        public ICommand SelectedItemCommand => _selectedItemCommand ?? (_selectedItemCommand =
              new BusinessAwareDelegateCommand<QuestionChoiceModel>(
                  this, GetCommandName(nameof(SelectedItemCommand)),
                  selectedInstrument =>
                  {

                       // Items are compared by reference, so only the exact instance passed by the
                       // view stays selected and every other item is cleared.
                       foreach (var instrument in ItemsModels)
                       {
                           instrument.Selected = instrument == selectedInstrument;
                       }

                       // The chained assignment marks the chosen item and sets IsValid to true in
                       // one step. Nothing in this class sets IsValid back to false.
                       selectedInstrument.Selected = IsValid = true;
                   }));

        private bool _isValid;
        /// <summary>
        /// true if an item was selected
        /// </summary>
        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        private ICommand _continueCommand;

        public ICommand OnContinueCommand => _continueCommand ?? (_continueCommand =
                                                new BusinessAwareDelegateCommand(this,
                                                    GetCommandName(nameof(OnContinueCommand)),
                                                    async () =>
                                                    {
                                                        // The first selected item is used.
                                                        // SelectedItemCommand leaves at most one item
                                                        // marked.
                                                        var selectedAnswerModel = ItemsModels.FirstOrDefault(c => c.Selected);
                                                        if (selectedAnswerModel == null)
                                                        {
                                                            // With no selection the command does nothing: no
                                                            // storage write, no tracking and no navigation.
                                                            return;
                                                        }

                                                        // The answered flag is stored before tracking and
                                                        // navigation, so it is already set when the user
                                                        // leaves the page.
                                                        MobileStorageFactory.LocalStorage.SetBool(AnsweredKey, true);
                                                        // store questions result in amplitude
                                                        BehaviorTracker.SetUserProperties(new Dictionary<string, object>()
                                                        {
                                                            {FreeTrialCancellationReasonParamKey, selectedAnswerModel.Value},
                                                            {FreeTrialCancellationReasonOrdinalParamKey, selectedAnswerModel.Ordinal },
                                                        });

                                                        // This page is left before the popup is opened, so
                                                        // the popup is shown from the previous page rather
                                                        // than stacked on top of this survey. The referrer
                                                        // is recorded before the popup is navigated to.
                                                        await GoBackAsync();
                                                        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.PopupAfterReasonPage);
                                                        // _offerProduct is whatever Initialize captured. It
                                                        // is null if the navigation parameter was absent.
                                                        await NavigateAsync("OfferSubscriptionPopupPage",
                                                            new NavigationParameters {{"SpecialOfferProductNavigationParam", _offerProduct}});
                                                    }));

        /// <inheritdoc />
        public void Initialize(INavigationParameters parameters)
        {
            // If the key is missing or holds another type, TryGetValue yields null and the popup
            // later receives a null product.
            parameters.TryGetValue("SpecialOfferProductNavigationParam", out SpecialOfferProductModel specialOfferProduct);
            _offerProduct = specialOfferProduct;
        }
    }
}
