/*
 * Turns a song cover value into an image source for bindings: a non-string or blank value falls
 * back to a bundled default image name, and any other string goes to
 * FileDownloadManagerImageSourceConverter.
 */
using System;
using System.Globalization;
using Welrito.Mobile.Converters;
using Xamarin.Forms;

namespace Welrito.Mobile.Converter;

public class SongCoverUrlConverter : IValueConverter
{
    private readonly FileDownloadManagerImageSourceConverter _fileDownloadManagerImageSourceConverter = new FileDownloadManagerImageSourceConverter();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not string stringValue || string.IsNullOrWhiteSpace(stringValue))
        {
            return "default_song_cover.png";
        }

        return _fileDownloadManagerImageSourceConverter.Convert(stringValue, targetType, parameter, culture);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The value is passed back unchanged, because there is no reverse mapping.
        return value;
    }
}
