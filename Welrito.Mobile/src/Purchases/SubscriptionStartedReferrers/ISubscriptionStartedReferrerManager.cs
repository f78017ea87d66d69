/*
 * Collects the sources that led to a subscription start: referrers are added one by one, read back
 * as an IList and cleared, each drawn from the enum below.
 */
namespace Welrito.Mobile.Purchases.SubscriptionStartedReferrers
{
    public interface ISubscriptionStartedReferrerManager
    {
        void AddReferrer(SubscriptionStartedReferrer referrer);
        IList<SubscriptionStartedReferrer> GetReferrersList();
        void ClearReferrers();
    }

    /// <summary>
    /// Values are explicit and contiguous from 0 to 27, so a new source takes 28 at the end.
    /// </summary>
    public enum SubscriptionStartedReferrer // we must never change the order of the enumeration positions, as this is an Amplitude parameter
    {
        AreYouSureDialog = 0,
        IsFromOnboarding = 1,
        OfferPopup = 2,
        OfferBadge = 3,
        SongsTab = 4,
        ContactTeacher = 5,
        Lesson = 6,
        TeacherAssist = 7,
        Settings = 8,
        PopupOnCancellationCheck = 9,
        PopupFromLesson = 10,
        PopupAfterReasonPage = 11,
        PopupOnRootTabPage = 12,
        DevReferencePage = 13,
        OnboardingSpecialOffer = 14,
        /// <summary>
        /// Unknown is 15, not 0, so a default-initialized referrer reads as AreYouSureDialog.
        /// </summary>
        Unknown = 15,
        OfferPage = 16,
        SubscriptionPageOnboarding = 17,
        SeeAll = 18,
        OptInFreeTrialNewSubscriptionPageReopenedFromCancel = 19,
        OptInFreeTrialNewSubscriptionPage = 20,
        OnboardingSubscriptionPage = 21,
        OnboardingSpecialOffer_ReopenAreYouSureDialog = 22,
        OnboardingSpecialOfferPage = 23,
        OnboardingAreYouSure = 24,
        FreeTrialSubscriptionFromAreYouSureDialog = 25,
        FreeTrialSubscription = 26,
        AreYouSureTryAgainOnboarding = 27,
    }
}
