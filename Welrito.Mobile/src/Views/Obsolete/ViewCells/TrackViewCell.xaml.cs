/*
 * Code-behind for a list cell built on ExtendedViewCell, with its layout declared in XAML compiled
 * at build time.
 */
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.Base;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Obsolete.ViewCells
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TrackViewCell : ExtendedViewCell
    {
		public TrackViewCell ()
		{
            // Builds the XAML-declared elements, which stay unavailable until this returns.
            InitializeComponent();
		}
	}
}
