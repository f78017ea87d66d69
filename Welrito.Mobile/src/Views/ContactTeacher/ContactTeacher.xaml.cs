/*
 * Code-behind for a compiled XAML content view, with no logic beyond loading its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.ContactTeacher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactTeacher : ContentView
    {
        public ContactTeacher()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
