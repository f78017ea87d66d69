/*
 * Immutable pair of display orientation and opacity, handed as one parameter to a view-building
 * command.
 */
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class BuildViewCommandParameter

    {
        public double Opacity { get; }
        public DisplayOrientation DisplayOrientation { get; }

        public BuildViewCommandParameter(DisplayOrientation displayOrientation, double opacity)
        {
            DisplayOrientation = displayOrientation;
            Opacity = opacity;
        }
    }
}
