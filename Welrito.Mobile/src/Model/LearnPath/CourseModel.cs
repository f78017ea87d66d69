/*
 * Plain settable data for a learn-path course card, with an optional level number and no change
 * notification.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Model.LearnPath
{
    public class CourseModel
    {
        public string Marker { get; set; }

        public string Headline { get; set; }

        public string Description { get; set; }

        public Color Color { get; set; }

        public int? LevelNumber { get; set; }

        public string IconGlyph { get; set; }
    }
}
