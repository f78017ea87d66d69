/*
 * Code-behind that loads the XAML-defined colour resource dictionary when it is constructed.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Theming.v2
{
	public partial class Colors : ResourceDictionary
	{
		public Colors()
		{
			InitializeComponent();
		}
	}
}
