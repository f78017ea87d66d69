/*
 * Exception carrying a message only, thrown when an event type or sender name fails validation.
 */
using Welrito.Common;

namespace Welrito.Mobile.Tracking.BehaviorTracking.Amplitude
{
  public class InvalidTrackingParameterException : MessageOnlyException
  {
    public InvalidTrackingParameterException(string message) : base(message)
    {
    }

  }
}
