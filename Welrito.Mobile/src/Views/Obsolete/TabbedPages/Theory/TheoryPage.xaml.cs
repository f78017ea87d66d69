/*
 * Code-behind for a theory view derived from Base.BaseContentView rather than BasePage, with its
 * content defined in XAML.
 */
using Welrito.Mobile.Common.Dependencies;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable CS0618 // disable xamarin warnings about ControlTemplate second.. Add("ParentTemplate", parentTemplate); in the generated code, which is hidden

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.Theory
{
    [XamlFilePath("Views/Obsolete/TabbedPages/Theory/TheoryPage.xaml")]
    public partial class TheoryPage : Base.BaseContentView
    {
        public TheoryPage()
        {
            // Loads the XAML-declared content of this view.
            InitializeComponent();
        }
    }
}
