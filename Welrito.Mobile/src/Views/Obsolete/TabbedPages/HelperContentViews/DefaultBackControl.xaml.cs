/*
 * Code-behind for a content view whose constructor only builds the layout declared in its XAML.
 */
using Welrito.Mobile.Base;
using Welrito.Mobile.CustomControls.IconFontControls;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.HelperContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultBackControl : BaseContentView
    {
        public DefaultBackControl()
        {
            // Named XAML elements stay null until this call, so any setup added here must come
            // after it.
            InitializeComponent();
        }
    }
}
