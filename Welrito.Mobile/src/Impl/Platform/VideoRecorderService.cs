/*
 * Declares a video recorder class whose constructor and implementation regions are empty.
 */
namespace Welrito.Mobile.Impl.Platform;
public class VideoRecorderService
{
    #region Constructors
    #endregion

    #region Implementation

    #endregion
}
