namespace Welrito.LiveFeedback.Lib.Quality
{
    public enum ToneQualityFeedbackCategory
    {
        Available,
        Undefined, //Not enough data received (rest, n.1. etc.)
    }
}
