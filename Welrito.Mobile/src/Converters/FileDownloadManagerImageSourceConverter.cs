using System;
using System.Globalization;
using System.IO;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms;

namespace Welrito.Mobile.Converters
{
    /// <summary>
    /// An image URL to an image loaded through the app's file download manager (and its cache);
    /// an empty URL gives no image.
    /// </summary>
    public class FileDownloadManagerImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string url) || string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            var fileDownloadManager = App.ResolvePrismService<IFileDownloadManager>();
            return ImageSource.FromStream(async cancellationToken =>
                new MemoryStream(await fileDownloadManager.DownloadFileFromUrlAsync(url, cancellationToken).ConfigureAwait(false)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
