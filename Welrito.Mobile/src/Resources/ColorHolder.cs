/*
 * Wraps two color readers and caches each result lazily on the first property read, so a color
 * lookup runs only when that color is actually needed.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Color = Xamarin.Forms.Color;

namespace Welrito.Mobile.Resources
{
    public class ColorHolder
    {
        private readonly Func<Color> _cachedColorReader;
        private readonly Func<SKColor> _cachedSKColorReader;
        private Color _formsColor;
        private SKColor _skColor;

        public Color FormsColor
        {
            get
            {
                // A value equal to the type's default counts as unread, so a color that resolves
                // to the default is read again on every access.
                if (_formsColor == default)
                {
                    _formsColor = _cachedColorReader();
                }

                return _formsColor;
            }
        }

        public SKColor SKColor
        {
            get
            {
                if (_skColor == default)
                {
                    _skColor = _cachedSKColorReader();
                }

                return _skColor;
            }
        }

        public ColorHolder(Func<Color> cachedColorReader, Func<SKColor> cachedSkColorReader)
        {
            _cachedColorReader = cachedColorReader;
            _cachedSKColorReader = cachedSkColorReader;
        }
    }
}
