/*
 * Xamarin.Forms data template whose content is loaded from its XAML on construction.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.LearnPath {
    public partial class LessonEntryDataTemplate : DataTemplate {
        public LessonEntryDataTemplate() {
            this.InitializeComponent();
        }
    }
}
