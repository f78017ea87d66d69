/*
 * Code-behind for a XAML footer view whose constructor only loads the view's compiled markup.
 */
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnPathFooterView
    {
        public LearnPathFooterView()
        {
            // Builds the XAML-declared elements, so code touching them must run after this call.
            InitializeComponent();
        }
    }
}
