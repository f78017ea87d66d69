/*
 * Facebook app event kinds with explicit values 0 to 22, which IFacebookTracker.TrackEvent takes
 * alongside optional properties.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking.Facebook
{
    public enum FacebookAppEvent
    {
        //Android and IOS
        AchievedLevel = 0,
        AddedPaymentInfo = 1,
        AddedToCart = 2,
        AddedToWishlist = 3,
        CompletedRegistration = 4,
        CompletedTutorial = 5,
        InitiatedCheckout = 6,
        Purchased = 7,
        Rated = 8,
        Searched = 9,
        SpentCredits = 10,
        UnlockedAchievement = 11,
        ViewedContent = 12,
        Contact = 13,
        CustomizeProduct = 14,
        Donate = 15,
        FindLocation = 16,
        Schedule = 17,
        /// <summary>
        /// StartTrial at 18 and Subscribe at 20 cover subscription steps, distinct from Purchased
        /// at 7.
        /// </summary>
        StartTrial = 18,
        SubmitApplication = 19,
        Subscribe = 20,
        AdImpression = 21,
        AdClick = 22,
    }
}
