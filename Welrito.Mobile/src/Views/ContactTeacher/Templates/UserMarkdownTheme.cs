using Xam.Forms.Markdown;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.ContactTeacher.Templates
{
    /// <summary>
    /// Markdown look of the user's own messages: white text on the dark user bubble.
    /// </summary>
    public class UserMarkdownTheme : MarkdownTheme
    {
        public UserMarkdownTheme()
        {
            BackgroundColor = Color.Transparent;
            Paragraph.ForegroundColor = Color.White;
            Heading.ForegroundColor = Color.White;
            LinkColor = Color.White;
        }
    }
}
