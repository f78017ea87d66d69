/*
 * Code-behind for a XAML page that loads its compiled layout and gives the base constructor a
 * logger named after this class.
 */
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaylistDetailsPage
    {
        public PlaylistDetailsPage()
            : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}
