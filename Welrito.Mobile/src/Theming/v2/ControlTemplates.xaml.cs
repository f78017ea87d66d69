/*
 * Resource dictionary whose entries come from its paired XAML markup, loaded when an instance is
 * constructed.
 */
namespace Welrito.Mobile.Theming.v2
{
	public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary
	{
		public ControlTemplates()
		{
			InitializeComponent();
		}
	}
}
