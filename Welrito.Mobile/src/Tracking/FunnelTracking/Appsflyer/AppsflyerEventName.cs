/*
 * Lists AppsFlyer event names with explicit numbers 0 to 28 and no gaps; the shared events come
 * first and the Android block follows, each of those carrying an AndroidOnly prefix, so callers
 * can tell the platform limit from the member name alone.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking.Appsflyer
{
    public enum AppsflyerEventName
    {
        // Android & Apple
        LevelAchieved = 0,
        AddPaymentInfo = 1,
        AddToCart = 2,
        AddToWishlist = 3,
        CompleteRegistration = 4,
        Tutorial_completion = 5,
        InitiatedCheckout = 6,
        Purchase = 7,
        Rate = 8,
        Search = 9,
        SpentCredits = 10,
        AchievementUnlocked = 11,
        ContentView = 12,
        ListView = 13,
        TravelBooking = 14,
        Share = 15,
        Invite = 16,
        Login = 17,
        ReEngage = 18,
        Update = 19,
        OpenedFromPushNotification = 20,

        // Android Only
        AndroidOnlyAdClick = 21,
        AndroidOnlyAdView = 22,
        AndroidOnlyCustomerSegment = 23,
        AndroidOnlyLocationChanged = 24,
        AndroidOnlyLocationCoordinates = 25,
        AndroidOnlyOrderId = 26,
        AndroidOnlyStartTrial = 27,
        AndroidOnlySubscribe = 28
    }
}
