using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Syncfusion.Maui.Chat.Helpers
{
    /// <summary>
    /// SfLabel implementation
    /// </summary>
    internal class SfLabel : Label
    {
    }
}
