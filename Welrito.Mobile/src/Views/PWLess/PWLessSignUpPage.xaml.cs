/*
 * Code-behind for the sign-up page, whose one added teardown step destroys FormEntry before the
 * base page's own teardown runs.
 */
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.PWLess;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.PWLess 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PWLessSignUpPage : PWLessPageBase
    {
        /// <summary>
        /// NLog names this logger after the current class, so entries the base page writes show
        /// this page.
        /// </summary>
        public PWLessSignUpPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        protected override void SafeDestroy()
        {
            FormEntry.Destroy();
            base.SafeDestroy();
        }
    }
}
