/*
 * Code-behind for a custom tab view whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChallengesTabView : Welrito.Mobile.CustomControls.CustomTabs.CustomTabView
    {
		public ChallengesTabView ()
		{
			// Builds the XAML-declared elements; named elements stay null until this call runs.
			InitializeComponent ();
		}
	}
}
