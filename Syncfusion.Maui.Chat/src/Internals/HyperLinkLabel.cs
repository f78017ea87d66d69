using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Chat.Helpers;
using System.Xml.XPath;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// A label to display the Hyperlinks.
    /// </summary>
    internal class HyperlinkLabel : SfLabel
    {
        #region Constructor
        /// <summary>
        /// Adds nothing beyond SfLabel; the separate type allows hyperlink labels to be targeted on
        /// their own.
        /// </summary>
        public HyperlinkLabel()
        {

        }
        #endregion
    }
}
