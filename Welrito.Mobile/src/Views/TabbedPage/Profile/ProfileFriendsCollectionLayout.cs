/*
 * Rebuilds the layout's children from a bound item collection, creating one view per item from the
 * item template. Rendering runs when the items source changes and when the allocated width
 * changes. Each render clears the children first and adds nothing until the layout has a positive
 * width, so the first real size allocation fills it in.
 */
using System.Collections;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
	public class ProfileFriendsCollectionLayout : StackLayout
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(propertyName: nameof(ItemsSource),
																					 returnType: typeof(IEnumerable),
																					 declaringType: typeof(ProfileFriendsCollectionLayout),
																					 propertyChanged: OnItemsSourceChanged);

		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
																					  typeof(DataTemplate),
																					 typeof(ProfileFriendsCollectionLayout));

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}
	

		static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var listView = bindable as ProfileFriendsCollectionLayout;
			listView.Render();
		}

		/// <summary>
		/// Width at the last render. Layout passes at the same width skip rebuilding. It starts at
		/// 0, so the first positive width triggers a render.
		/// </summary>
		double _prevWidth = 0;

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			if (_prevWidth == width)
				return;
			_prevWidth = width;

			Render();
		}

		View CreateChildView(object item)
		{
			// The template is shared, so this binding context is overwritten on every call just
			// before CreateContent builds the view for this item.
			ItemTemplate.SetValue(BindingContextProperty, item);
			return (View)ItemTemplate.CreateContent();
		}


		void Render()
		{
			// Clearing first means an unset source or zero width leaves the layout empty rather
			// than showing stale views.
			Children.Clear();

			if (ItemsSource is null || Width <= 0)
				return;

			foreach (var item in ItemsSource)
			{
				Children.Add(CreateChildView(item));
			}
		}
	}
}
