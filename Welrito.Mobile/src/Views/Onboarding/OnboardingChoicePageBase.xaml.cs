/*
 * Abstract partial page base that exposes bindable properties for a title, a subtitle, an item
 * template and footer views, and pushes each assigned value into named XAML elements through
 * property-changed callbacks. These elements are a title label, a subtitle label, a
 * bindable-layout list and a content host. The constructor passes the orientation service and
 * logger to the base class, then calls InitializeComponent, which creates those elements that the
 * callbacks write to.
 */
using Welrito.Mobile.Api.DeviceOrientationService;
using NLog;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
	public abstract partial class OnboardingChoicePageBase
	{
		/// <summary>
		/// The default value is null and the default binding mode is OneTime; OnTitleChanged
		/// applies the value to TitleLabel instead of a XAML binding.
		/// </summary>
		public static readonly BindableProperty TitleProperty =
			BindableProperty.Create("Title", typeof(FormattedString), typeof(OnboardingChoicePageBase), null,
			                        BindingMode.OneTime, null, OnTitleChanged);

		static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			// The callback receives a plain BindableObject, so any object other than this page
			// type is ignored.
			if (!(bindable is OnboardingChoicePageBase page))
				return;

			// A FormattedString sets rich text and a plain string sets Text; null or any other
			// type leaves the label unchanged, so clearing Title does not blank it.
			switch (newvalue)
			{
				case FormattedString formats:
					page.TitleLabel.FormattedText = formats;
					break;
				case string text:
					page.TitleLabel.Text = text;
					break;
			}
		}

		public FormattedString Title
		{
			get => (FormattedString) GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public static readonly BindableProperty SubtitleProperty =
			BindableProperty.Create("Subtitle", typeof(FormattedString), typeof(OnboardingChoicePageBase), null,
			                        BindingMode.OneTime, null, OnSubtitleChanged);

		static void OnSubtitleChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			if (!(bindable is OnboardingChoicePageBase page))
				return;

			switch (newvalue)
			{
				case FormattedString formats:
					page.SubtitleLabel.FormattedText = formats;
					break;
				case string text:
					page.SubtitleLabel.Text = text;
					break;
			}

			// Unlike the title, the subtitle label is hidden when the value is null, so an unset
			// subtitle takes no space.
			page.SubtitleLabel.IsVisible = newvalue != null;
		}

		public FormattedString Subtitle
		{
			get => (FormattedString) GetValue(SubtitleProperty);
			set => SetValue(SubtitleProperty, value);
		}

		public static readonly BindableProperty ItemTemplateProperty =
			BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(OnboardingChoicePageBase), null,
			                        BindingMode.OneTime, null, OnItemTemplateChanged);

		static void OnItemTemplateChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			// A null or non-template value returns early, leaving the template already set on
			// ItemsList in place.
			if (!(bindable is OnboardingChoicePageBase page) || !(newvalue is DataTemplate template))
				return;

			BindableLayout.SetItemTemplate(page.ItemsList, template);
		}

		public DataTemplate ItemTemplate
		{
			get => (DataTemplate) GetValue(ItemTemplateProperty);
			set => SetValue(ItemTemplateProperty, value);
		}

		public static readonly BindableProperty ItemsFooterViewProperty =
			BindableProperty.Create("ItemsFooterView", typeof(View), typeof(OnboardingChoicePageBase), null,
			                        BindingMode.OneTime, null, OnItemsFooterViewChanged);

		static void OnItemsFooterViewChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			if (!(bindable is OnboardingChoicePageBase page) || !(newvalue is View view))
				return;

			// The footer host is shown only once a view arrives; a null value returns early and
			// does not hide it again.
			page.ItemsFooter.IsVisible = true;
			page.ItemsFooter.Content   = view;
		}

		public View ItemsFooterView
		{
			get => (View) GetValue(ItemsFooterViewProperty);
			set => SetValue(ItemsFooterViewProperty, value);
		}

		public static readonly BindableProperty FooterViewProperty =
			BindableProperty.Create("FooterView", typeof(View), typeof(OnboardingChoicePageBase), null,
			                        BindingMode.OneTime, null, OnFooterViewChanged);

		static void OnFooterViewChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			if (!(bindable is OnboardingChoicePageBase page) || !(newvalue is View view))
				return;

			page.ItemsFooter.IsVisible = true;
			page.ItemsFooter.Content   = view;
		}

		public View FooterView
		{
			get => (View) GetValue(FooterViewProperty);
			set => SetValue(FooterViewProperty, value);
		}

		protected OnboardingChoicePageBase(IDeviceOrientationService deviceOrientationService, Logger logger) :
			base(deviceOrientationService, logger)
		{
			// Creates the named XAML elements that the property callbacks write to; before this
			// call they are null.
			InitializeComponent();
		}
	}
}
