/*
 * Rewrites image URLs to point at pre-scaled variants by inserting "_c_" and a percentage before
 * the file extension, e.g. "img/a.png" at percentage 200 becomes "img/a_c_200.png". A screen
 * density is mapped to one of the percentages 75, 100, 150, 200, 300 or 400. The value 400 stands
 * for the unscaled source and leaves the URL unchanged. URLs that already carry the marker, or
 * whose extension is not png, jpg or jpeg, are returned as they are. GetAllUrlsForBaseUrl lists
 * every variant of one base URL.
 */
namespace Welrito.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public static class CompressedImageUrlUtil
    {
        public const int DefaultSourcePercentageValue = 400;

        public static readonly int[] DefaultTargetPercentageValues = { 75, 100, 150, 200, 300 };

        public const string CompressedImageFileNameMarker = "_c_";

        /// <summary>
        /// Held with a leading dot (".png") so it can be compared directly with the extension that
        /// GetCompressedUrl cuts at the last '.'.
        /// </summary>
        private static readonly string[] SupportedFileEndings = new[] { "png", "jpg", "jpeg" }.Select(t => "." + t).ToArray();

        /// <summary>
        /// Matches a URL whose name ends in the marker, digits and a lowercase supported extension,
        /// optionally followed by a query string, such as "a_c_150.jpg?v=2".
        /// </summary>
        private static readonly Regex CompressionCheckRegex = new Regex(
            "^.*" + CompressedImageFileNameMarker + @"\d+\.(" + string.Join('|', new[] { "png", "jpg", "jpeg" }) + ")(\\?.*)?" + "$");
        
        public static List<string> GetAllUrlsForBaseUrl(string baseUrl)
        {
            if (CompressionCheckRegex.IsMatch(baseUrl))
            {
                throw new Exception(baseUrl + " is compressed already");
            }

            // Yields six URLs from largest to smallest: the base URL itself for 400, then the
            // _c_300, _c_200, _c_150, _c_100 and _c_75 variants.
            return DefaultTargetPercentageValues.Append(DefaultSourcePercentageValue)
                .OrderByDescending(percentage => percentage)
                .Select(percentage => GetCompressedUrl(baseUrl, percentage))
                .ToList();
        }

        public static string GetCompressedUrl(string imageUrl, double? screenDensity)
        {
            // A missing density, or a null or blank URL, leaves the URL untouched.
            if (!screenDensity.HasValue)
            {
                return imageUrl;
            }

            if (string.IsNullOrWhiteSpace(imageUrl))
            {
                return imageUrl;
            }

            var percentage = GetCompressionPercentage(screenDensity.Value);
            return GetCompressedUrl(imageUrl, percentage);
        }

        private static string GetCompressedUrl(string imageUrl, int percentage)
        {
            if (percentage == DefaultSourcePercentageValue)
            {
                return imageUrl;
            }

            if (CompressionCheckRegex.IsMatch(imageUrl))
            {
                return imageUrl;
            }

            // The last '.' starts the extension, so a query string stays attached to it.
            // "a.jpg?v=2" splits into "a" and ".jpg?v=2", the check uses ".jpg", and at percentage
            // 150 the result is "a_c_150.jpg?v=2".
            var indexOfDot = imageUrl.LastIndexOf('.');
            string baseOfUrl;
            string extension;
            if (indexOfDot >= 0)
            {
                baseOfUrl = imageUrl.Substring(0, indexOfDot);
                extension = imageUrl.Substring(indexOfDot, imageUrl.Length - indexOfDot);
                var indexOfQuestionMark = extension.IndexOf('?');
                var extensionWithoutParams = extension;
                if (indexOfQuestionMark >= 0)
                {
                    extensionWithoutParams = extension.Substring(0, indexOfQuestionMark);
                }

                if (!IsCompressibleImage(extensionWithoutParams))
                {
                    return imageUrl;
                }
            }
            else
            {
                // With no dot, the marker and percentage are appended at the end, e.g. "img"
                // becomes "img_c_100".
                baseOfUrl = imageUrl;
                extension = string.Empty;
            }

            return string.Format("{0}{1}{2}{3}", baseOfUrl, CompressedImageFileNameMarker, percentage, extension);
        }

        private static int GetCompressionPercentage(double screenDensity)
        {
            // Bands are upper-bound inclusive: above 3 gives 400, (2, 3] gives 300, (1.5, 2] gives
            // 200, (1, 1.5] gives 150, (0.75, 1] gives 100, and 0.75 or less gives 75. A density
            // of 2.0 therefore maps to 200.
            var sizeOption = screenDensity > 1f 
                                 ? screenDensity > 2f
                                       ? screenDensity > 3f 
                                             ? DefaultSourcePercentageValue
                                             : 300
                                       : screenDensity > 1.5 
                                             ? 200
                                             : 150
                                 : screenDensity > 0.75
                                       ? 100
                                       : 75;
            return sizeOption;
        }

        /// <summary>
        /// The comparison is case-insensitive but expects the leading dot, so ".PNG" returns true
        /// while "png" returns false.
        /// </summary>
        public static bool IsCompressibleImage(string extension)
            => extension is not null && SupportedFileEndings.Contains(extension.ToLowerInvariant());
    }
}
