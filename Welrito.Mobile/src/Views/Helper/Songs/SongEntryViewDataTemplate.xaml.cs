/*
 * A data template whose content is defined in XAML and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Helper.Songs
{
    public partial class SongEntryViewDataTemplate : DataTemplate
    {
        public SongEntryViewDataTemplate()
        {
            // Loads the XAML-defined content; without it the template stays empty.
            InitializeComponent();
        }
    }
}
