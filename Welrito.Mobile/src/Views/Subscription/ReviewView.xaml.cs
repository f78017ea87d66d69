/*
 * Code-behind for a Xamarin.Forms view that adds no logic of its own.
 */
using Xamarin.Forms.Xaml;
namespace Welrito.Mobile.Views.Subscription {
	public partial class ReviewView : global::Xamarin.Forms.ContentView {
		public ReviewView() {
			// Builds the controls declared in the paired XAML markup.
			InitializeComponent();
		}
	}
}
