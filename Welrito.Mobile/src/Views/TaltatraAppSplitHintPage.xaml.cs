/*
 * Page code-behind that hands taps on item views to the page's view model as an item command.
 */
namespace Welrito.Mobile.Views {
	using Xamarin.Forms;
	using Welrito.Mobile.Views.Base;
	
	
	public partial class TaltatraAppSplitHintPage : PrismPageBase {
		
		public TaltatraAppSplitHintPage() {
			this.InitializeComponent();
		}
		
		
		
		private void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e) {
			var vm = (ViewModels.TaltatraAppSplitHintPageViewModel)this.BindingContext;
			// The tapped view's binding context is the command parameter; either cast throws if
			// the page's binding context or the sender is another type.
			vm.ItemTappedCommand.Execute(((View)sender).BindingContext);
		}
	}
}
