/*
 * Library content view whose constructor does nothing beyond building its compiled XAML layout.
 */
using Welrito.Mobile.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.Library
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootLibrary : BaseContentView
    {
        public RootLibrary()
        {
            InitializeComponent();
        }
    }
}
