/*
 * Indexes one font's icons by key and picks the font family string for the running platform. The
 * constructor takes FontFamily from the iOS or Android argument and throws ArgumentException on
 * any other platform. It then loads every icon into a dictionary, which GetIcon and HasIcon query
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
// ReSharper disable StringLiteralTypo

namespace Welrito.Mobile.CustomControls.IconFontControls
{
    public abstract class IconFontBase : IIconFont
    {
        private readonly Dictionary<string, Icon> _icons = new Dictionary<string, Icon>();

        public ICollection<Icon> Characters => _icons.Values;
        public ICollection<string> Keys => _icons.Keys;
        public string FontFamily { get; }

        protected IconFontBase(string fontFamilyIos, string fontFamilyDroid, IEnumerable<Icon> icons)
        {
            FontFamily = Device.RuntimePlatform switch
            {
                Device.iOS => fontFamilyIos,
                Device.Android => fontFamilyDroid,
                _ => throw new ArgumentException("RuntimePlatform " + Device.RuntimePlatform + " not mapped")
            };

            foreach (var icon in icons)
            {
                // Dictionary.Add throws on a repeated key, so two icons that share a key make
                // construction fail.
                _icons.Add(icon.Key, icon);
            }
        }

        public Icon GetIcon(string iconKey)
        {
            return _icons.ContainsKey(iconKey) ? _icons[iconKey] : null;
        }
        
        public bool HasIcon(Icon icon)
        {
            // Icon does not override Equals, so this matches only the same Icon instance, not
            // another icon with an equal key and character.
            return _icons.Values.Contains(icon);
        }
    }
}
