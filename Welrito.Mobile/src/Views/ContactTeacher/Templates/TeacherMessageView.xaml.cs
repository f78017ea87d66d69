/*
 * Loads the compiled XAML layout, then gives its markdown view the teacher message theme.
 */
using Xam.Forms.Markdown;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherMessageView : StackLayout
    {
        public TeacherMessageView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the XAML-named elements such as
            // MarkdownView.
            MarkdownView.Theme = new TeacherMarkdownTheme();
        }
    }
}
