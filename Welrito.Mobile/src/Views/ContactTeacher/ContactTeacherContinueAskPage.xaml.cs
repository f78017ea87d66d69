/*
 * Code-behind for a XAML-compiled page whose constructor only builds the layout defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactTeacherContinueAskPage 
    {
        public ContactTeacherContinueAskPage ()
        {
            InitializeComponent ();
        }
        
    }
}
