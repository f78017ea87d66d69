/*
 * Per-star state for the bar chart: the bound fractional position, the icon image, the computed
 * pixel x and whether the star has already popped.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.HighScoreBarChart
{
    public class StarInfo
    {
        public double RelativeStarPosition { get; set; }

        public Image StarView { get; }

        public double HorizontalStarPosition { get; set; }

        public bool HasBeenAnimated { get; set; }

        public StarInfo(Image starView)
        {
            StarView = starView;
        }
    }
}
