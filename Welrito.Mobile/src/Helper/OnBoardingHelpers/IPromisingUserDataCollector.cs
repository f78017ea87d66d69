/*
 * Holds two nullable onboarding answers, so each can remain unset as null.
 */
namespace Welrito.Mobile.Helper.OnBoardingHelpers
{
    public interface IPromisingUserDataCollector
    {
        bool? HasInstrument { get; set; }
        bool? IsInProperAgeGroup { get; set; }
    }
}
