/*
 * Code-behind for a compiled XAML login page that hands its class logger to the base page and
 * destroys FormEntry before the base teardown runs.
 */
using NLog;
using Welrito.Mobile.ViewModels.PWLess;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.PWLess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PWLessLoginPage : PWLessPageBase
    {
        public PWLessLoginPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        protected override void SafeDestroy()
        {
            // FormEntry comes from the XAML, so it must be destroyed here before base cleanup.
            FormEntry.Destroy();
            base.SafeDestroy();
        }
    }
}
