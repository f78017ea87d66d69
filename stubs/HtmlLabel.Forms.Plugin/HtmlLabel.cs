// Stand-in for LabelHtml.Forms (assembly HtmlLabel.Forms.Plugin): HtmlLabel, a Label whose Text is
// HTML (the Android renderer's Initialize is in LabelHtml.Forms.Plugin.Droid). Xamarin.Forms' own Label shows HTML text when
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
