/*
 * Image renderer for FastImage elements that picks one of two loading paths each time the element
 * changes. With legacy processing on, the source's file name without extension is looked up as a
 * drawable resource in the app package and set directly. Otherwise Glide loads URI sources by
 * their URL, and other sources go through the LoadViaGlide extension. Any other element type, a
 * missing native control or a null source leaves the base renderer's result unchanged.
 */
using System;
using System.IO;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Xamarin.Essentials;

using Android.Content;
using Android.Glide;

using Bumptech.Glide;

using Welrito.Mobile.CustomControls;
using System.Threading.Tasks;

namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class ImageWithFastLoadingOptionRenderer : ImageRenderer
    {
        public ImageWithFastLoadingOptionRenderer(Context context) : base(context)
        {
        }

        protected async override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);

            if (Element is not FastImage fastImage || Control is null || fastImage.Source is null)
            {
                return;
            }

            if (fastImage.UseLegacyImageProcessing)
            {
                var packageName = AppInfo.PackageName;

                string resName = GetImageSourceName((ImageSource)fastImage.Source);
                // drawableId is null only when Resources is null, and in that case nothing is set.
                int? drawableId = Resources?.GetIdentifier(resName, "drawable", packageName);

                if (!drawableId.HasValue)
                {
                    return;
                }

                Control.SetImageResource(drawableId.Value);
            }
            else
            {
                if(fastImage.Source is UriImageSource uIS)
                {
                    var absoluteUri = uIS.Uri.ToString();
                    Glide.With(this).Load(absoluteUri).Into(Control);
                }
                else
                {
                    await Control.LoadViaGlide(fastImage.Source).ConfigureAwait(false);
                }
                
            }
        }

        private static string GetImageSourceName(ImageSource imageSource)
        {
            // A file source "icons/star.png" gives "star", and a URI path "/img/logo.png" gives
            // "logo". Any other source type throws NotSupportedException from the legacy path in
            // OnElementChanged.
            string resourceName = imageSource switch
            {
                FileImageSource fIS => Path.GetFileNameWithoutExtension(fIS.File),
                UriImageSource uIS  => Path.GetFileNameWithoutExtension(uIS.Uri.PathAndQuery),
                _                   => throw new NotSupportedException("Image source type not supported for ImageWithFastLoadingOptionRenderer")
            };

            return resourceName;
        }
    }
}
