/*
 * Page with a navigation header whose constructor only builds the controls declared in its XAML.
 */
namespace Welrito.Mobile.Views.TabbedPage.Profile.EditProfilePage {


	public partial class EditProfilePage : global::Welrito.Mobile.Views.Base.PrismPageWithNavigationHeaderBase {

		public EditProfilePage () {
			InitializeComponent ();
		}
	}
}
