using Welrito.Mobile.Model.Chat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher.Templates
{
    [XamlFilePath("Views/ContactTeacher/Templates/SystemMessageView.xaml")]
    public partial class SystemMessageView : Frame
    {
        public SystemMessageView()
        {
            // Text binds OneTime, so later changes to a message's Text won't show.
            InitializeComponent();
        }
    }
}
