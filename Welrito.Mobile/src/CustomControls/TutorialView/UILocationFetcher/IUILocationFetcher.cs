using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.TutorialView.UILocationFetcher
{
    /// <summary>
    /// Reads screen metrics and native element positions; null values mean unknown.
    /// </summary>
    public interface IUILocationFetcher
    {
        /// <summary>
        /// Returns the width of the screen
        /// </summary>
        double? Width { get; }

        /// <summary>
        /// Returns the height of the screen
        /// </summary>
        double? Height { get; }

        /// <summary>
        /// Returns the screen density
        /// </summary>
        double? Density { get; }

        /// <summary>
        /// Returns the size and absolute location
        /// of a VisualElement.
        /// </summary>
        NativeUILocationInfo GetNativeUILocationInfo(
            VisualElement view);
    }
}
