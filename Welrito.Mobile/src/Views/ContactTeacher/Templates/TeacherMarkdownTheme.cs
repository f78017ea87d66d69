using Xam.Forms.Markdown;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.ContactTeacher.Templates
{
    /// <summary>
    /// Markdown look of the teacher's messages: dark text on the light teacher bubble.
    /// </summary>
    public class TeacherMarkdownTheme : MarkdownTheme
    {
        public TeacherMarkdownTheme()
        {
            BackgroundColor = Color.Transparent;
            Paragraph.ForegroundColor = Color.Black;
            Heading.ForegroundColor = Color.Black;
        }
    }
}
