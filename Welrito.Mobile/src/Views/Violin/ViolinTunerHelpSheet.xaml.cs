/*
 * Code-behind for a compiled XAML view that passes its base a logger for this class, then builds
 * the markup.
 */
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Violin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViolinTunerHelpSheet
    {
        public ViolinTunerHelpSheet() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}
