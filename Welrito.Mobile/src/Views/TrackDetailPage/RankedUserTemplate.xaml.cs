/*
 * Reusable data template whose item layout is defined in compiled XAML and loaded when it is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TrackDetailPage
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class RankedUserTemplate : DataTemplate
    {
        public RankedUserTemplate()
        {
            InitializeComponent();
        }
    }
}
