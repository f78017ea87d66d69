using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.GradientBarCharts
{
    public class GradientBarEntry
    {
        public string Label { get; set; }
        /// <summary>
        /// Values are copied into the bar at build time, so later changes need a new ItemsSource.
        /// </summary>
        public float Percentage { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }

        /// <summary>
        /// Xamarin Forms Style element that's aplied to the label
        /// </summary>
        public Style Style { get; set; }
    }
}
