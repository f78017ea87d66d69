using Xamarin.Forms;

namespace Welrito.Mobile.Model.UserStats
{
    /// <summary>
    /// One bar of a playtime diagram: its label (a day or a week number), its value in minutes and
    /// its colour.
    /// </summary>
    public class PlaytimeBarEntry
    {
        public string Label { get; }

        public double Value { get; }

        public Color Color { get; }

        public PlaytimeBarEntry(string label, double value, Color color)
        {
            Label = label;
            Value = value;
            Color = color;
        }
    }
}
