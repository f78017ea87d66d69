/*
 * Constant storage keys for the referrer and for suppressing the recognition issue popup.
 */
namespace Welrito.Mobile.Constants
{
    public static class MobileStorageKeys
    {
        public const string ReferrerStorageKey = "referrer";
        public const string DontShowRecognitionIssuePopupStorageKey = "dontShowRecognitionIssuePopupStorageKey";
    }
}
