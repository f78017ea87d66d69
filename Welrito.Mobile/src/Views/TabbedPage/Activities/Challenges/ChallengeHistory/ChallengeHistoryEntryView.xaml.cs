/*
 * Code-behind for a Xamarin.Forms view whose content is defined in paired XAML.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges.ChallengeHistory
{
    public partial class ChallengeHistoryEntryView : ContentView
    {
        public ChallengeHistoryEntryView()
        {
            // Loads that XAML markup into this view.
            InitializeComponent();
        }
    }
}
