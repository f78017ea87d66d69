/*
 * Exposes the current UI culture for chat localization through a static property, read fresh on
 * each access.
 */
using System.Globalization;
using System.Resources;

using Syncfusion.Maui.Core.Localization;

namespace Syncfusion.Maui.Chat
{
    public class SfChatResources : LocalizationResourceAccessor
    {
        internal static CultureInfo CultureInfo
        {
            get
            {
                return CultureInfo.CurrentUICulture;
            }
        }
    }
}
