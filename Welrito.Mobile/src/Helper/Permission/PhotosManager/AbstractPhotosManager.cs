using System;
using System.IO;
using System.Threading.Tasks;
using NLog;
using Prism.Services;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper.Permission.PhotosManager
{
    /// <summary>
    /// Permission flow plus photo picking. Subclasses supply the platform-specific permission check
    /// and request.
    /// </summary>
    public abstract class AbstractPhotosManager : AbstractPermissionManagerBase, IPhotosManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Upper bound in pixels for the longer side of a picked photo.
        /// </summary>
        private const double MaxSquareSizeInPixel = 500;

        protected AbstractPhotosManager(IPageDialogService pageDialogService) : base(pageDialogService)
        {
        }

        /// <summary>
        /// The photo can have an EXIF orientation data which means it can be portrait or any orientation.
        /// This information must be taken into account or the photo on the screen might not be positioned properly.
        /// </summary>
        /// <returns>The picked photo as a resized bitmap with its image source, or null.</returns>
        public Task<SKBitmapWithInfo?> PickPhotoAsync()
        {
            // The whole flow runs on the main thread. ConfigureAwait(true) keeps the picker and
            // the bitmap work there.
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                //Ensure permission is granted if required
                if (!await CheckAndRequestPermissionIfRequiredAsync().ConfigureAwait(true))
                    return null;

                // Stays null when the user cancels. A logged ArgumentNullException also ends in
                // null.
                FileResult? photo = null;
                //Pick an image from the user's galerie
                try
                {
                    photo = await MediaPicker.PickPhotoAsync().ConfigureAwait(true);
                }
                catch (ArgumentNullException e)
                {
                    Logger.Error(e, $"{nameof(AbstractPhotosManager)}.{nameof(PickPhotoAsync)}");
                }

                if (photo == null)
                    return null;

                // Orientation is applied before measuring, so the scaling uses the width and
                // height as displayed.
                var skBitmapWithInfo = await GetSKBitmapAndHandleExifOrientation(photo).ConfigureAwait(true);

                //Get the current bitmap dimensions
                var photoWidth = skBitmapWithInfo.Bitmap.Width;
                var photoHeight = skBitmapWithInfo.Bitmap.Height;

                //Resize bitmap keep ratio, if required (max = 500 px)
                var resizeRatio = 1.0;
                // For example, 4000x3000 gives a ratio of 500/4000 = 0.125, resulting in 500x375.
                // 300x800 gives 0.625, resulting in 187x500. A square photo takes the height
                // branch with the same result.
                if (photoWidth > MaxSquareSizeInPixel || photoHeight > MaxSquareSizeInPixel)
                {
                    if (photoWidth > photoHeight)
                    {
                        resizeRatio = MaxSquareSizeInPixel / photoWidth;
                    }
                    else
                    {
                        resizeRatio = MaxSquareSizeInPixel / photoHeight;
                    }
                }

                // The int cast truncates, so 187.5 becomes 187. Resize runs even at ratio 1.0,
                // with unchanged dimensions.
                var newWidthAspected = (int)(photoWidth * resizeRatio);
                var newHeightAspected = (int)(photoHeight * resizeRatio);

                skBitmapWithInfo.Bitmap = skBitmapWithInfo.Bitmap.Resize(
                    new SKImageInfo(newWidthAspected, newHeightAspected),
                    SKFilterQuality.High);

                //Create image source
                skBitmapWithInfo.ImageSource =
                    ImageSource.FromStream(() => GetStreamOfSKBitmap(skBitmapWithInfo.Bitmap));

                return skBitmapWithInfo;
            });
        }

        private async Task<SKBitmapWithInfo> GetSKBitmapAndHandleExifOrientation(FileResult mediaFile)
        {
            var skBitmapWithInfo = new SKBitmapWithInfo();

            // The stream is read once into SKData, so the codec and the decoder work from the same
            // bytes.
            await using var originalStream = await mediaFile.OpenReadAsync().ConfigureAwait(false);
            var skData = SKData.Create(originalStream);
            // Must run before HandleOrientation, which depends on the EncodedOrigin set here.
            SetCodec(skData, skBitmapWithInfo);

            skBitmapWithInfo.Bitmap = SKBitmap.Decode(skData);
            HandleOrientation(skBitmapWithInfo);

            return skBitmapWithInfo;
        }

        private void HandleOrientation(SKBitmapWithInfo skBitmapWithInfo)
        {
            SKBitmap rotatedBitmap;
            var bitmap = skBitmapWithInfo.Bitmap;
            var encodedOrigin = skBitmapWithInfo.EncodedOrigin;
            switch (encodedOrigin)
            {
                // A 180° turn about the center keeps the size unchanged.
                case SKEncodedOrigin.BottomRight:
                    rotatedBitmap = new SKBitmap(bitmap.Width, bitmap.Height);
                    using (var surface = new SKCanvas(rotatedBitmap))
                    {
                        surface.RotateDegrees(180, rotatedBitmap.Width / 2f, rotatedBitmap.Height / 2f);
                        surface.DrawBitmap(bitmap, 0, 0);
                    }

                    break;
                case SKEncodedOrigin.RightTop:
                    // Width and height swap. The origin moves to the right edge before the 90°
                    // turn so the drawing lands inside the canvas.
                    rotatedBitmap = new SKBitmap(bitmap.Height, bitmap.Width);
                    using (var surface = new SKCanvas(rotatedBitmap))
                    {
                        surface.Translate(rotatedBitmap.Width, 0);
                        surface.RotateDegrees(90);
                        surface.DrawBitmap(bitmap, 0, 0);
                    }

                    break;
                case SKEncodedOrigin.LeftBottom:
                    // Width and height swap. The origin moves to the bottom edge before the 270°
                    // turn.
                    rotatedBitmap = new SKBitmap(bitmap.Height, bitmap.Width);
                    using (var surface = new SKCanvas(rotatedBitmap))
                    {
                        surface.Translate(0, rotatedBitmap.Height);
                        surface.RotateDegrees(270);
                        surface.DrawBitmap(bitmap, 0, 0);
                    }

                    break;
                // TopLeft, mirrored origins and other values leave the bitmap as decoded.
                default:
                    rotatedBitmap = bitmap;
                    break;
            }

            skBitmapWithInfo.Bitmap = rotatedBitmap;
        }

        private void SetCodec(SKData skData, SKBitmapWithInfo skBitmapWithInfo)
        {
            // create the codec to get the embedded EXIF information
            using var codec = SKCodec.Create(skData);

            // the format for re-encoding
            skBitmapWithInfo.EncodedFormat = SKEncodedImageFormat.Png;

            // save the orientation to see if we need to transform the image
            skBitmapWithInfo.EncodedOrigin = codec.EncodedOrigin;
        }

        private Stream GetStreamOfSKBitmap(SKBitmap bitmap)
        {
            return SKImage.FromBitmap(bitmap).Encode().AsStream();
        }

        /// <summary>
        /// Shortcut method which checks for permission and request it, if not present.
        /// In addition a dialog is presented in case of denial by the user.
        /// </summary>
        /// <returns>A boolean which indicates whether the permission is granted or not.</returns>
        public async Task<bool> CheckAndRequestPermissionIfRequiredAsync()
        {
            // If the request returns null, this returns false with no dialog. If it returns false,
            // the settings dialog is shown and this returns false.
            if (await CheckPermissionStatusAsync().ConfigureAwait(false))
                return true;
            var photoPermissions = await RequestPermissionsAsync().ConfigureAwait(false);
            if (photoPermissions == null)
                return false;

            if (photoPermissions.Value)
                return true;

            //Check if a settings link should be presented.
            //(This will be true after the second denial, since the operating system also displays a dialog).
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Marshalled to the main thread because the awaits above use
                // ConfigureAwait(false).
                var goToSettings = await PageDialogService.DisplayAlertAsync(
                    ResxHelper.Localize("PhotosmanagerPermissionDeniedHeadline"),
                    ResxHelper.Localize("PhotosmanagerPermissionDeniedDescription"),
                    ResxHelper.Localize("PhotosmanagerPermissionDeniedOpenSettingsButton"),
                    ResxHelper.Localize("PhotosmanagerPermissionDeniedCancelButton")).ConfigureAwait(true);
                if (goToSettings)
                    AppInfo.ShowSettingsUI();
            }).ConfigureAwait(false);

            // Returns false even if settings were opened. A change made there is not seen by this
            // call.
            return false;
        }
    }

    public class SKBitmapWithInfo
    {
        public SKBitmap Bitmap { get; set; }

        public SKEncodedOrigin EncodedOrigin { get; set; }

        public SKEncodedImageFormat EncodedFormat { get; set; }

        public ImageSource ImageSource { get; set; }
    }
}
