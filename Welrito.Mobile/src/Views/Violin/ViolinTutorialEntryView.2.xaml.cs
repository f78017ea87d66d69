/*
 * A Border-derived view whose constructor only calls InitializeComponent to build its content.
 */
using Microsoft.Maui.Controls;

namespace Welrito.Mobile.Views.Violin
{
    public partial class ViolinTutorialEntryView : Border
    {
        public ViolinTutorialEntryView()
        {
            InitializeComponent();
        }
    }
}
