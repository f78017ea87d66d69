/*
 * XAML markup extension that returns the localized form of its Text through Localize, or null when
 * no text was set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.Resources
{
    /// <summary>
    /// Lets XAML give Text as element content.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string? Text { get; set; }

        public object? ProvideValue(IServiceProvider serviceProvider)
        {
            var text = this.Text;

            if (text == null)
            {
                return null;
            }

            return text.Localize();
        }
    }
}
