using Welrito.Mobile.SplitTest.Utility;

namespace Welrito.Mobile.SplitTest.PromotionalOfferSplitTest
{
    /// <summary>
    /// User sees the promotional offer in certain contexts in which the promotional offer does not occur in the control group.
    /// </summary>
    // Make sure that the Firebase Split Test Parameter value IS NOT NESTED inside a Firebase JSON object, otherwise its not possible to get the value
    public enum PromotionOfferSplitTest
    {
        /// <summary>
        /// default(PromotionOfferSplitTest) is WithPromotionalOffer, not the control group without
        /// the offer.
        /// </summary>
        WithPromotionalOffer = 0,
        WithoutPromotionalOffer = 1,
    }

    public interface IPromotionOfferSplitTestManager : ISplitTestManager<PromotionOfferSplitTest>
    {
        bool IsShowingPromotionalOffer();
    }
}
