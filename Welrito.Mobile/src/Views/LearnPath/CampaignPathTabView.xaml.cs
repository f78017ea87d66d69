/*
 * Tab view whose layout comes entirely from its paired XAML markup.
 */
#pragma warning disable CS8669, IDE0055, IDE1006

namespace Welrito.Mobile.Views.LearnPath
{
    public partial class CampaignPathTabView : CustomControls.CustomTabs.CustomTabView
    {
        public CampaignPathTabView()
        {
            // Builds the elements declared in XAML; nothing else is set up.
            this.InitializeComponent();
        }
    }
}
