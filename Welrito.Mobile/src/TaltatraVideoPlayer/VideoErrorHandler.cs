/*
 * Error callback signature carrying a message and the causing exception.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public delegate void VideoErrorHandler(string message, Exception e);
}
