/*
 * A CustomTabView subclass whose constructor only builds its layout from the paired XAML markup.
 */
using Welrito.Mobile.CustomControls.CustomTabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    public partial class LearnPathTabView : CustomTabView
    {
        public LearnPathTabView()
        {
            InitializeComponent();
        }
    }
}
