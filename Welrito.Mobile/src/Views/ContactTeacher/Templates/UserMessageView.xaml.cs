/*
 * Loads this stack layout from its compiled XAML, then gives its markdown view a UserMarkdownTheme
 * for displaying a user's message.
 */
using Xam.Forms.Markdown;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMessageView : StackLayout {
        public UserMessageView()
        {
            InitializeComponent();
            MarkdownView.Theme = new UserMarkdownTheme();
        }
    }
}
