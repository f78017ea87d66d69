/*
 * A Frame view whose content comes from its paired XAML markup.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Violin {
    public partial class ViolinTutorialEntryView : Frame {
        public ViolinTutorialEntryView() {
            // Builds the XAML-declared children, so it must run before named elements are used.
            InitializeComponent();
        }
    }
}
