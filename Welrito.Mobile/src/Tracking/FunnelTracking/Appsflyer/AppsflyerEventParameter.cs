/*
 * Lists AppsFlyer event parameter keys with explicit, contiguous values 0 to 77: 38 shared keys
 * first, then 40 keys whose AndroidOnly prefix marks them as limited to Android.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking.Appsflyer
{
    public enum AppsflyerEventParameter
    {
        /// <summary>
        /// Members serve as keys of the enum-keyed parameter dictionary accepted by
        /// IAppsflyerTracker.LogEvent, each mapped to an object value.
        /// </summary>
        Level = 0,
        Score = 1,
        Success = 2,
        Price = 3,
        ContentType = 4,
        ContentId = 5,
        ContentList = 6,
        Currency = 7,
        Quantity = 8,
        RegistrationMethod = 9,
        PaymentInfoAvailable = 10,
        MaxRatingValue = 11,
        RatingValue = 12,
        SearchString = 13,
        DateA = 14,
        DateB = 15,
        DestinationA = 16,
        DestinationB = 17,
        Description = 18,
        Class = 19,
        EventStart = 20,
        EventEnd = 21,
        /// <summary>
        /// Lat and Long are separate keys, so a coordinate takes two dictionary entries.
        /// </summary>
        Lat = 22,
        Long = 23,
        CustomerUserId = 24,
        Validated = 25,
        Revenue = 26,
        ReceiptId = 27,
        /// <summary>
        /// Param1 to Param10 occupy values 28 to 37 as generic numbered slots.
        /// </summary>
        Param1 = 28,
        Param2 = 29,
        Param3 = 30,
        Param4 = 31,
        Param5 = 32,
        Param6 = 33,
        Param7 = 34,
        Param8 = 35,
        Param9 = 36,
        Param10 = 37,

        // Android Only
        AndroidOnlyAchievementId = 38,
        AndroidOnlyAdRevenueAdSize = 39,
        AndroidOnlyAdRevenueAdType = 40,
        AndroidOnlyAdRevenueMediatedNetworkName = 41,
        AndroidOnlyAdRevenueNetworkName = 42,
        AndroidOnlyAdRevenuePlacementId = 43,
        AndroidOnlyAfChannel = 44,
        AndroidOnlyCity = 45,
        AndroidOnlyContent = 46,
        AndroidOnlyCountry = 47,
        AndroidOnlyCouponCode = 48,
        AndroidOnlyDeepLink = 49,
        AndroidOnlyDepartingArrivalDate = 50,
        AndroidOnlyDepartingDepartureDate = 51,
        AndroidOnlyDestinationList = 52,
        AndroidOnlyHotelScore = 53,
        AndroidOnlyNewVersion = 54,
        AndroidOnlyNumAdults = 55,
        AndroidOnlyNumChildren = 56,
        AndroidOnlyNumInfants = 57,
        AndroidOnlyOldVersion = 58,
        /// <summary>
        /// AndroidOnlyOrderId also exists as event name 26 in AppsflyerEventName; the two enums are
        /// independent, so the same member name carries different numbers.
        /// </summary>
        AndroidOnlyOrderId = 59,
        AndroidOnlyPreferredNeighborhoods = 60,
        AndroidOnlyPreferredNumStops = 61,
        AndroidOnlyPreferredPriceRange = 62,
        AndroidOnlyPreferredStarRatings = 63,
        /// <summary>
        /// AndroidOnlyProjectedRevenue and AndroidOnlyPurchaseCurrency are distinct keys from the
        /// shared Revenue at 26 and Currency at 7.
        /// </summary>
        AndroidOnlyProjectedRevenue = 64,
        AndroidOnlyPurchaseCurrency = 65,
        AndroidOnlyRegion = 66,
        AndroidOnlyReturningArrivalDate = 67,
        AndroidOnlyReturningDepartureDate = 68,
        AndroidOnlyReviewText = 69,
        AndroidOnlySuggestedDestinations = 70,
        AndroidOnlySuggestedHotels = 71,
        AndroidOnlyTouchObj = 72,
        AndroidOnlyTravelEnd = 73,
        AndroidOnlyTravelStart = 74,
        AndroidOnlyTutorialId = 75,
        AndroidOnlyUserScore = 76,
        AndroidOnlyVirtualCurrencyName = 77
    }
}
