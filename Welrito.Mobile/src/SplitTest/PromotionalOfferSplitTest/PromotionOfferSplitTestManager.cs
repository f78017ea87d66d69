/*
 * Assigns installs to a promotional offer split test by passing version, branch and tracking
 * services to the shared split test base, and exposes whether the current install is in the group
 * that shows the offer.
 */
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.SplitTest.Utility;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.SplitTest.PromotionalOfferSplitTest
{
    public class PromotionOfferSplitTestManager : SplitTestManagerBase<PromotionOfferSplitTest>, IPromotionOfferSplitTestManager
    {
        protected override System.Version StartVersion => new System.Version(5, 43);

        public PromotionOfferSplitTestManager(
            IInitialInstallAppVersionProvider initialInstallAppVersionProvider,
            ISplitTestBranchProvider splitTestBranchProvider,
            IBehaviorTracker behaviorTracker)
            : base(initialInstallAppVersionProvider, splitTestBranchProvider, behaviorTracker)
        {
        }

        /// <summary>
        /// True only for the WithPromotionalOffer group; any other group means the offer is not
        /// shown.
        /// </summary>
        public bool IsShowingPromotionalOffer() => CurrentSplitTestGroup == PromotionOfferSplitTest.WithPromotionalOffer;
    }
}
