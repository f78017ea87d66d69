/*
 * Works out which special subscription offer to show and pairs it with a store product for
 * display. A canceled free trial takes priority and yields a locally built offer that lasts 4.5
 * minutes, timed from a start shared by all instances in the process. Otherwise the server's
 * active offer is fetched and kept per instance in SpecialOfferHolder, and Preload can warm that
 * request and download both offer images ahead of time. GetActiveSpecialOfferAsync runs
 * initialization first, which stores the first app-open time in local storage. Failures other than
 * cancellation are logged and turn into a null result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher
{
    public class SpecialOfferFetcher : InitializeRequiredServices, ISpecialOfferFetcher
    {
        /// <summary>
        /// Local storage key for the first app-open time, written at most once by
        /// InternalInitialize.
        /// </summary>
        private const string FirstTimeAppOpenedKey = "FirstTimeAppOpenedKey";
        /// <summary>
        /// Static, so every instance in the process shares one free-trial offer window. It is set
        /// the first time a canceled trial is seen, and nothing here resets it.
        /// </summary>
        protected static DateTime? FreeTrialOfferStart;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IPurchaseManager _purchaseManager;
        private readonly INowProvider _nowProvider;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IPricingManager _pricingManager;
        private readonly IWebRequestHandler<ClientPublicSpecialOffer> _webRequestHandler;
        private readonly IFileDownloadManager _fileDownloadManager;
        private readonly IDisplayInformationProvider _displayInformationProvider;
        /// <summary>
        /// Guards the first assignment of FreeTrialOfferStart so that concurrent callers agree on
        /// one start time.
        /// </summary>
        private static readonly object FreeTrialOfferStartLock = new object();
        /// <summary>
        /// Loaded or created in InternalInitialize. Here it is only read to log an error when
        /// initialization did not set it.
        /// </summary>
        private DateTime? _firstTimeAppOpened;

        /// <summary>
        /// A null holder means no successful fetch yet. A holder whose Value is null caches the
        /// answer that no offer is active, so no further fetch is made.
        /// </summary>
        protected ValueHolder<ClientPublicSpecialOffer>? SpecialOfferHolder;

        public SpecialOfferFetcher(IPurchaseManager purchaseManager, INowProvider nowProvider, IMobileStorageFactory mobileStorageFactory, IWebRequestManager webRequestManager, IPricingManager pricingManager, IFileDownloadManager fileDownloadManager, IDisplayInformationProvider displayInformationProvider)
        {
            _purchaseManager = purchaseManager;
            _nowProvider = nowProvider;
            _mobileStorageFactory = mobileStorageFactory;
            _pricingManager = pricingManager;
            _fileDownloadManager = fileDownloadManager;
            _displayInformationProvider = displayInformationProvider;
            // The handler is built once and reused by Preload and by the fetch in
            // GetActiveSpecialOfferAsync.
            _webRequestHandler = webRequestManager.PublicFetchUncachedWithoutCancellation(
                client => client.GetActiveSpecialOfferAsync());
        }

        public void Preload()
        {
            // The callback gets the fetched offer. When there is no offer, nothing is downloaded.
            _webRequestHandler.Preload(async (specialOffer, cancellationToken) =>
            {
                if (specialOffer == null)
                {
                    return;
                }

                // The two images are downloaded one after the other, and both downloads honor the
                // same cancellation token.
                await _fileDownloadManager.DownloadFileFromUrlAsync(specialOffer.ImageUrl2, cancellationToken).ConfigureAwait(false);
                await _fileDownloadManager.DownloadFileFromUrlAsync(specialOffer.SmallImageUrl2, cancellationToken).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Returns null when there is no offer, when the offer product is missing from the store
        /// list, or when the monthly product is missing.
        /// </summary>
        public async Task<SpecialOfferProductModel?> GetActiveOfferSubscriptionProductModelAsync(IHasUiHandlers handlers, long? monthlySubscriptionMicrosPrice = null)
        {
            try
            {
                // Cancellation status is needed first because it decides between the local
                // free-trial offer and the server offer.
                var freeTrialWasCanceled = await _purchaseManager.DidCancelFreeTrialAsync(handlers.RequestsCancellationToken);
                var specialOffer = await GetActiveSpecialOfferAsync(handlers, freeTrialWasCanceled);

                if (specialOffer == null)
                {
                    return null;
                }

                var products = await _purchaseManager.GetProductsAsync(handlers.RequestsCancellationToken).ConfigureAwait(false);
                var offerIdentifier = _pricingManager.GetOfferIdentifier();
                // SingleOrDefault throws if two products share the id. That exception is caught
                // below, logged, and turned into null.
                var product = products.SingleOrDefault(p => p.Id == offerIdentifier);
                if (product == null)
                {
                    return null;
                }

                // The monthly product must exist even though only the offer product goes into the
                // model. Without it the result is null.
                var regularProduct = products.SingleOrDefault(p => p.Id == _pricingManager.GetMonthlyIdentifier());
                if (regularProduct == null)
                {
                    return null;
                }

                return new SpecialOfferProductModel(
                    product,
                    specialOffer.ValidTo,
                    specialOffer.DisplayName,
                    freeTrialWasCanceled,
                    specialOffer.SmallImage2,
                    specialOffer.Image2);
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that cancellation reaches the caller instead of being logged as a
                // failure.
                throw;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to get special offer product.");
                return null;
            }
        }

        /// <summary>
        /// Reads the stored first-open time. Only when it is absent is the current time written, so
        /// later calls keep the original value.
        /// </summary>
        protected override void InternalInitialize()
        {
            IMobileStorage storage = _mobileStorageFactory.LocalStorage;
            _firstTimeAppOpened = storage.GetDateTime(FirstTimeAppOpenedKey);
            if (_firstTimeAppOpened != null)
            {
                return;
            }

            _firstTimeAppOpened = _nowProvider.Now();
            storage.SetDateTime(FirstTimeAppOpenedKey, _firstTimeAppOpened.Value);
        }

        private async Task<SpecialOfferModel?> GetActiveSpecialOfferAsync(IHasUiHandlers hasUiHandlers, bool freeTrialWasCanceled)
        {
            // Makes sure InternalInitialize has run so _firstTimeAppOpened is loaded before the
            // check at the end.
            EnsureInitialized();

            if (freeTrialWasCanceled)
            {
                DateTime now = _nowProvider.Now();
                // The outer check skips the lock once the start is set. The ??= inside the lock
                // keeps only the first caller's time: if two callers see null together, the first
                // stores 10:00:00 and the second leaves it.
                if (FreeTrialOfferStart == null)
                {
                    lock (FreeTrialOfferStartLock)
                    {
                        FreeTrialOfferStart ??= now;
                    }
                }

                // Example: start at 10:00:00 gives an end of 10:04:30. A call at 10:04:30 still
                // returns the offer because the comparison is >=, while one at 10:04:31 falls
                // through to the server offer.
                var end = FreeTrialOfferStart!.Value + TimeSpan.FromMinutes(4.5);
                if (end >= now)
                {
                    // The screen density is passed to the compressed-URL helper for both images.
                    double? density = _displayInformationProvider.GetDensity();
                    return new SpecialOfferModel
                    {
                        Image2 = CompressedImageUrlUtil.GetCompressedUrl("https://files.example/in-app-images/badcbd59-5966-4845-b308-658311787a52-tc.png", density),
                        SmallImage2 = CompressedImageUrlUtil.GetCompressedUrl("https://files.example/in-app-images/71734472-2003-4c27-979a-03a1bbdce2cc-tc.png", density),
                        ValidFrom = DateTime.MinValue,
                        ValidTo = end,
                        FreeTrialWasCanceled = true,
                        InternalName = "free-trial-cancellation-offer",
                        DisplayName = "FreeTrialSubscriptionOfferTitle".Localize()
                    };
                }
            }

            // A failed fetch leaves the holder null, so the next call tries again. The default
            // failure handlers report through the caller's UI handlers.
            if (SpecialOfferHolder == null)
            {
                var result = await _webRequestHandler
                    .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "something went wrong getting the currently active special offer")
                    .FetchAsync();
                if (result.IsSuccess())
                {
                    SpecialOfferHolder = new ValueHolder<ClientPublicSpecialOffer>(result.Value);
                }
            }

            var specialOffer = SpecialOfferHolder?.Value;
            if (specialOffer != null)
            {
                return new SpecialOfferModel
                {
                    InternalName = specialOffer.InternalName,
                    DisplayName = specialOffer.LocalizedName,
                    Image2 = specialOffer.ImageUrl2,
                    SmallImage2 = specialOffer.SmallImageUrl2,
                    ValidFrom = specialOffer.ValidFrom.DateTime,
                    ValidTo = specialOffer.ValidTo.DateTime
                };
            }

            // This only logs. The method returns null whether or not the value is set.
            if (_firstTimeAppOpened == null)
            {
                Logger.Error(new SubscriptionFlowInitException("_firstTimeAppOpened not set. Something seems to be fucked up with init flow of subscription state manager."), "_firstTimeAppOpened not set. Something seems to be fucked up with init flow of subscription state manager.");
            }

            return null;
        }
    }

    /// <summary>
    /// Used only to tag the log entry for a missing first-open time.
    /// </summary>
    internal class SubscriptionFlowInitException : MessageOnlyException
    {
        public SubscriptionFlowInitException(string errorMessage) : base(errorMessage)
        {
        }
    }

    /// <summary>
    /// Holds offer data for display. FreeTrialWasCanceled is set to true only on the locally built
    /// free-trial offer.
    /// </summary>
    public class SpecialOfferModel
    {
        public string? InternalName { get; set; }
        public string? DisplayName { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public string? Image2 { get; set; }
        public string? SmallImage2 { get; set; }
        public bool FreeTrialWasCanceled { get; set; }
    }
}
