/*
 * Stores SkiaSharp paints so that drawers build each style only once. A caller passes a key and a
 * producer delegate, and the producer runs only when nothing is stored under that key. One
 * dictionary is keyed by StyleCacheKey and the other by a prefix-and-suffix string. ClearCache
 * empties both dictionaries and is the only way to replace a stored paint.
 */
using System;
using System.Collections.Generic;

using SkiaSharp;

using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Cache
{
    public static class StyleCache
    {
        private static readonly Boolean _useCache = true;
        private static readonly IDictionary<String, SKPaint> _spekStyleCache = new Dictionary<String, SKPaint>();
        private static readonly IDictionary<StyleCacheKey, SKPaint> _styleCache = new Dictionary<StyleCacheKey, SKPaint>();

        public static void ClearCache()
        {
            _spekStyleCache.Clear();
            _styleCache.Clear();
        }

        public static SKPaint GetStyle(
            StyleCacheKey key,
            DrawInfo drawInfo,
            Func<SKPaint> styleProducer)
        {
            // Measure-only passes draw nothing, so they get a fresh paint that is not stored.
            if (!_useCache || drawInfo.MeasureSizeOnly)
            {
                return styleProducer();
            }

            SKPaint style;
            if (_styleCache.TryGetValue(key, out style))
            {
                return style;
            }

            SKPaint result = styleProducer();
            // The first producer's paint wins: later calls with this key get it even when their
            // own producer would build a different paint.
            _styleCache[key] = result;
            return result;
        }

        public static SKPaint GetStyle(
            StyleCacheKey keyPrefix,
            string keySuffix,
            DrawInfo drawInfo,
            Func<SKPaint> styleProducer)
        {
            if (!_useCache || drawInfo.MeasureSizeOnly)
            {
                return styleProducer();
            }

            // Enum names format as text, so the prefix TupletText with the suffix 3 gives the key
            // "TupletText:3".
            string key = String.Format("{0}:{1}", keyPrefix, keySuffix);
            SKPaint style;
            if (_spekStyleCache.TryGetValue(key, out style))
            {
                return style;
            }

            SKPaint result = styleProducer();
            _spekStyleCache[key] = result;
            return result;
        }
    }
}
