/*
 * Shares SKPaint objects across drawables by key, so real draws reuse one paint per key instead of
 * building a new one every frame.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents
{
	public static class StyleCache
	{
		private static readonly IDictionary<StyleCacheKey, SKPaint> _cache = new Dictionary<StyleCacheKey, SKPaint>();

		public static void ClearCache()
		{
			_cache.Clear();
		}

		/// <summary>
		/// The first producer for a key wins: its paint, sized from that call's drawInfo, is
		/// returned for every later draw until ClearCache is called. Width-only calls build a fresh
		/// paint and never touch the cache.
		/// </summary>
		public static SKPaint GetStyle(StyleCacheKey key, IDrawInfo drawInfo, Func<SKPaint> styleProducer)
		{
			if (drawInfo.CalculateWidthOnly)
			{
				return styleProducer();
			}
			else if (_cache.TryGetValue(key, out var style))
			{
				return style;
			}
			else
			{
				var newStyle = styleProducer();
				_cache[key] = newStyle;
				return newStyle;
			}
		}
	}
}
