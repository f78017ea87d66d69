/*
 * Contract for a feedback component that computes its result on demand and exposes it as Score.
 */
namespace Welrito.LiveFeedback.Lib.Api
{
    public interface IFeedback
    {
        void CalculateFeedback();
        double Score { get; set; }
    }
}
