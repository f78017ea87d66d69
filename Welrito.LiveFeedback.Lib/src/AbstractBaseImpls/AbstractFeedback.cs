/*
 * Base class for feedback types: subclasses implement CalculateFeedback and store their result in
 * the settable Score.
 */
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    public abstract class AbstractFeedback: IFeedback
    {
        public abstract void CalculateFeedback();

        public double Score { get; set; }
    }
}
