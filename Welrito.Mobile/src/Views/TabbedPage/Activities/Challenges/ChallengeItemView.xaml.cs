/*
 * Code-behind for a XAML-compiled content view whose constructor just builds the layout declared
 * in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeItemView : ContentView
    {
        public ChallengeItemView()
        {
            // Creates the child elements defined in the XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
