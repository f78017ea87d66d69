namespace Welrito.Mobile.Theming.v2
{
	public partial class Fonts : global::Xamarin.Forms.ResourceDictionary
	{
		public Fonts()
		{
			// Populates this dictionary from its XAML markup; without this call the dictionary
			// stays empty.
			InitializeComponent();
		}
	}
}
