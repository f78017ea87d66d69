/*
 * Code-behind for a Frame whose contents come from its paired XAML markup.
 */
using Welrito.Mobile.Model.Chat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher.Templates
{
    public partial class SystemMessageView : Frame
    {
        public SystemMessageView()
        {
            // Loads the XAML layout; without this call the frame shows no content.
            InitializeComponent();
        }
    }
}
