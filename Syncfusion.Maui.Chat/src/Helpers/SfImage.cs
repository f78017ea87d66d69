/*
 * Supplies an Image subclass that starts with an empty style targeting its own type.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat;

namespace Syncfusion.Maui.Chat.Helpers
{
    internal class SfImage : Image
    {
        public SfImage()
        {
            this.Style = new Style(typeof(SfImage));
        }
    }
}
