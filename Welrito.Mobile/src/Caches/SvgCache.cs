/*
 * Parses SVGs once and keeps them in one in-memory map keyed by resource path or URL, so both
 * kinds of lookup share the map. Resource SVGs load synchronously on first request. URL SVGs are
 * downloaded through Akavache's cache, parsed and then stored.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Xml;
using Akavache;
using NLog;
using SkiaSharp.Extended.Svg;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.Caches
{
    public class SvgCache : ISvgCache
    {
        private readonly IStreamResourceLoader _streamResourceLoader;
        private readonly ConcurrentDictionary<string,SKSvg> _cache = new ConcurrentDictionary<string, SKSvg>();
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public SvgCache(IStreamResourceLoader streamResourceLoader)
        {
            _streamResourceLoader = streamResourceLoader;
        }

        public SKSvg GetFromResourcePath(string resourcePath)
        {
            // Under concurrent first calls GetOrAdd may run the loader more than once but keeps
            // one result; a load exception propagates and nothing is cached.
            return _cache.GetOrAdd(resourcePath, path =>
            {
                using var stream = _streamResourceLoader.OpenStream(path);
                var skSvg = new SKSvg();
                skSvg.Load(stream);
                return skSvg;
            });
        }

        public async Task<SKSvg> GetFromUrlAsync(string url)
        {
            // A stored null counts as absent and triggers a fresh download.
            if (_cache.TryGetValue(url, out var value) && value != null)
            {
                return value;
            }

            try
            {
                var svgContent = await AkavacheUtil.Cache.DownloadUrl(url);
                using var xmlReader = XmlReader.Create(new MemoryStream(svgContent));
                var skSvg = new SKSvg();
                skSvg.Load(xmlReader);
                // The indexer overwrites any result a concurrent caller stored meanwhile instead
                // of failing.
                _cache[url] = skSvg;
                return skSvg;
            }
            catch (Exception ex)
            {
                // Any download or parse failure returns null without caching, so the next call
                // tries again.
                Logger.Warn(ex, "failed to load svg from {0}, returning null", url);
                return null;
            }
        }
    }
}
