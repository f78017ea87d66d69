/*
 * Code-behind for a compiled XAML header view based on Helper.DefaultHeader.
 */
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PianoMainPageHeader : Helper.DefaultHeader
    {
        #region Constructors

        public PianoMainPageHeader()
        {
            // Loads the paired XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
