/*
 * Sends named events to an Adjust tracker; the enum defines one event.
 */
namespace Welrito.Mobile.Tracking
{
    public interface IAdjustTracker
    {
        void Track(TaltatraAdjustEvent adjustEvent);
    }

    public enum TaltatraAdjustEvent
    {
        RootTabPage
    }
}
