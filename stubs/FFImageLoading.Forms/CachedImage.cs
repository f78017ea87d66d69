// Stand-in for FFImageLoading's CachedImage and the core types the app names (not served). The image
// is an Xamarin.Forms Image; the loading options the pages set (placeholders, downsampling,
// transformations) are kept for a renderer, and there is none here. This stand-in keeps no cache of
// its own, so InvalidateCache has nothing to drop.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty DownsampleHeightProperty =
            BindableProperty.Create(nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleUseDipUnitsProperty =
            BindableProperty.Create(nameof(DownsampleUseDipUnits), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage),
                defaultValueCreator: b => new List<ITransformation>());

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public double DownsampleHeight
        {
            get => (double)GetValue(DownsampleHeightProperty);
            set => SetValue(DownsampleHeightProperty, value);
        }

        public bool DownsampleUseDipUnits
        {
            get => (bool)GetValue(DownsampleUseDipUnitsProperty);
            set => SetValue(DownsampleUseDipUnitsProperty, value);
        }

        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }

        public static Task InvalidateCache(string key, CacheType cacheType, bool removeSimilar = false) => Task.CompletedTask;
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All,
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A change applied to a loaded image (a renderer's work).</summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Helpers
{
    public interface IMiniLogger
    {
        void Debug(string message);

        void Error(string errorMessage);

        void Error(string errorMessage, Exception ex);
    }
}
