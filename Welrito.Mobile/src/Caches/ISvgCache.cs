/*
 * Provides parsed SVGs from embedded resource paths, or from URLs asynchronously.
 */
using System.Threading.Tasks;
using SkiaSharp.Extended.Svg;

namespace Welrito.Mobile.Caches
{
    public interface ISvgCache
    {
        SKSvg GetFromResourcePath(string resourcePath);
        Task<SKSvg> GetFromUrlAsync(string url);
    }
}
