/*
 * Defines a tab view whose content is a TunerViolinView wrapped in LazyViewWithParentPage,
 * assigned once in the constructor after the XAML-defined components are initialized.
 */
namespace Welrito.Mobile.Views.TabbedPage.Tuner {
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class TunerViolinTabView : global::Welrito.Mobile.CustomControls.CustomTabs.CustomTabView {
        
        public TunerViolinTabView() {
            InitializeComponent();
            // TunerViolinView is passed only as the wrapper's type argument, not constructed here.
            this.TabViewContent = new Welrito.Mobile.CustomControls.LazyViews.LazyViewWithParentPage<TunerViolinView>();
        }
    }
}
