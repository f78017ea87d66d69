/*
 * Builds the item template for the category list: each item is a long-text choice view whose tap
 * runs the page view model's ChooseCategoryCommand.
 */
using Welrito.Mobile.ViewModels.ContactTeacher;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.ContactTeacher
{
	public partial class AskTeacherPage : PrismPageWithNavigationHeaderBase {

		private static DataTemplate CreateCategoryItemTemplate ()
		{
			// The factory builds a new view for each item.
			return new DataTemplate (() => {
				var choiceView = new ChoiceAnimatableView ();
				choiceView.SetValue (ChoiceAnimatableView.DisplayModeProperty, ChoiceAnimatableView.DisplayModeState.StandardLongText);
				// A relative source finds the nearest ancestor whose binding context is an
				// AskTeacherPageViewModel, so the command comes from the page's view model and not
				// from the item's own binding context.
				choiceView.SetBinding (FrameAnimatableViewBase.ItemTappedCommandProperty,
					new Binding ("ChooseCategoryCommand",
						source: new RelativeBindingSource (RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AskTeacherPageViewModel))));
				return choiceView;
			});
		}
	}
}
