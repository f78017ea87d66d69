namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// The song tab's content for users without a subscription: a link to the paywall.
    /// </summary>
    public partial class NonPremiumBrowseSongs
    {
        public NonPremiumBrowseSongs()
        {
            InitializeComponent();
        }
    }
}
