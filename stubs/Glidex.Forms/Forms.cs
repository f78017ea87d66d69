// Stand-in for glidex.forms (namespace Android.Glide): Forms.Init and loading a Forms image
// source into a native image view, which records the source on the view.
using System.Threading.Tasks;
using Android.Widget;
using Xamarin.Forms;

namespace Android.Glide
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Android.App.Activity activity, bool debug = false) => IsInitialized = true;
    }

    public static class ImageViewExtensions
    {
        public static Task LoadViaGlide(this ImageView imageView, ImageSource source)
        {
            imageView.ImageUri = source switch
            {
                UriImageSource uri => uri.Uri?.ToString(),
                FileImageSource file => file.File,
                _ => source?.ToString(),
            };
            return Task.CompletedTask;
        }
    }
}
