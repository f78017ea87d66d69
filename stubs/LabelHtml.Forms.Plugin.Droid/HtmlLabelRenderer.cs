// Stand-in for the Android part of LabelHtml.Forms: the renderer's Initialize, which the app
// calls at start so the renderer is linked in.
namespace LabelHtml.Forms.Plugin.Droid
{
    public class HtmlLabelRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize() => IsInitialized = true;
    }
}
