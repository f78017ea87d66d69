/*
 * Abstract bottom popup page whose Title and ContentView bindable properties forward each new
 * value into the TitleLabel and Content elements that its XAML creates. Values are pushed only
 * from the change callbacks; the getters read back the stored property value.
 */
using NLog;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Base {
    public abstract partial class BottomPopupPageBase: BlankBottomPopupPageBase {
        /// <summary>
        /// Declared with new so that this property and its label callback replace the inherited
        /// Title.
        /// </summary>
        public static readonly new BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BottomPopupPageBase), string.Empty, BindingMode.OneTime,propertyChanged: OnTitlePropertyChanged);
		
		static void OnTitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
			// A null or non-string value returns early, so clearing Title leaves the old label
			// text in place.
			if (!(bindable is BottomPopupPageBase control) || newvalue as string is not {} value)
                return;
			
		    control.TitleLabel.Text = value;		    
		}
		
		public new string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

		public static readonly BindableProperty ContentViewProperty = BindableProperty.Create(nameof(ContentView), typeof(View), typeof(BottomPopupPageBase), null, BindingMode.OneTime,propertyChanged: OnContentChanged);
		
		static void OnContentChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
	        if (!(bindable is BottomPopupPageBase control) || newvalue as View is not {} value)
                return;
	        
	        // A null view is ignored, so earlier content stays shown.
	        control.Content.Content = value;	        
        }
		
		public View ContentView
        {
            get { return (View)GetValue(ContentViewProperty); }
            set { SetValue(ContentViewProperty, value); }
        }

		protected BottomPopupPageBase(Logger logger) : base(logger) 
		{
			// Builds TitleLabel and Content, which both callbacks write to.
			InitializeComponent();
		}
    }
}
