// Stand-in for LabelHtml.Forms (assembly HtmlLabel.Forms.Plugin): HtmlLabel, a Label whose Text is
// HTML, and the Android renderer's Initialize call. Xamarin.Forms' own Label shows HTML text when
// its TextType is Html, so HtmlLabel hands on to that.
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }
}

namespace LabelHtml.Forms.Plugin.Droid
{
    /// <summary>
    /// The platform renderer's start call. HtmlLabel needs no renderer of its own here (it is a
    /// Label with TextType Html), so there is nothing to register.
    /// </summary>
    public static class HtmlLabelRenderer
    {
        public static void Initialize()
        {
        }
    }
}
