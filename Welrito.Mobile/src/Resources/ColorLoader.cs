/*
 * Exposes named app colors as ColorHolder instances resolved from the current Xamarin.Forms
 * application's resource dictionary. Each property passes its own name, through CallerMemberName,
 * as the resource key, so a property must be named exactly like its resource. The holder defers
 * the lookup. GetColor and GetSKColor then cache each key's Forms color and SkiaSharp color in
 * static concurrent dictionaries shared by all holders. Nothing removes entries, so a key keeps
 * its first resolved value for the life of the process.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Resources
{
    public static class ColorLoader
    {
        /// <summary>
        /// These properties are expression-bodied, so every read builds a new ColorHolder, while
        /// the resource lookup itself is still cached by name below.
        /// </summary>
        public static ColorHolder Red => GetColorHolder();
        public static ColorHolder DarkerGreen => GetColorHolder();
        public static ColorHolder DarkerGreenLowOpacity => GetColorHolder();
        public static ColorHolder RedLowOpacity => GetColorHolder();
        public static ColorHolder YellowMediumOpacity => GetColorHolder();
        public static ColorHolder Gray => GetColorHolder();
        public static ColorHolder Orange => GetColorHolder();
        public static ColorHolder OrangeLowOpacity => GetColorHolder();
        public static ColorHolder LightOrangeGradient => GetColorHolder();
        public static ColorHolder LightGreenGradient => GetColorHolder();
        public static ColorHolder LightRedGradient => GetColorHolder();
        public static ColorHolder ColorLightBlue => GetColorHolder();
        public static ColorHolder ColorBlack => GetColorHolder();
        public static ColorHolder ColorLightGray => GetColorHolder();
        public static ColorHolder ColorLightestGray => GetColorHolder();
        public static ColorHolder ColorGray => GetColorHolder();
        public static ColorHolder ColorRed => GetColorHolder();
        public static ColorHolder ColorGreen => GetColorHolder();
        public static ColorHolder ColorOrange => GetColorHolder();
        public static ColorHolder ColorLightOrange => GetColorHolder();
        public static ColorHolder ColorLightGreen => GetColorHolder();
        public static ColorHolder ColorMidLightOrange => GetColorHolder();
        public static ColorHolder ColorLightYellow => GetColorHolder();
        public static ColorHolder ColorLightRed => GetColorHolder();
        public static ColorHolder ColorPurple => GetColorHolder();
        public static ColorHolder ColorViolet => GetColorHolder();
        public static ColorHolder ColorVioletWithOpacity => GetColorHolder();
        public static ColorHolder ColorVioletLight => GetColorHolder();
        public static ColorHolder ColorVioletLighter => GetColorHolder();
        public static ColorHolder ColorCorn => GetColorHolder();
        public static ColorHolder ColorViolentViolet => GetColorHolder();
        public static ColorHolder ColorElectricViolet => GetColorHolder();
        public static ColorHolder ColorMartinique => GetColorHolder();
        public static ColorHolder ColorSlateGray => GetColorHolder();
        public static ColorHolder ColorWhisper  => GetColorHolder();
        public static ColorHolder ColorPigeonPostGray => GetColorHolder();
        public static ColorHolder ColorMartinique50 => GetColorHolder();
        public static ColorHolder ColorMartinique60 => GetColorHolder();
        public static ColorHolder ColorMartinique80 => GetColorHolder();
        public static ColorHolder ColorWhisperTransparent => GetColorHolder();
        public static ColorHolder ColorViolentVioletTransparent => GetColorHolder();
        public static ColorHolder ColorWhite80 => GetColorHolder();
        public static ColorHolder ColorWhite => GetColorHolder();
        public static ColorHolder ColorLightningYellow => GetColorHolder();
        public static ColorHolder ColorCaribbeanGreen => GetColorHolder();
        public static ColorHolder ColorPaleViolet => GetColorHolder();
        public static ColorHolder ColorWhisperWhite => GetColorHolder();
        public static ColorHolder UnselectedOptionColor => GetColorHolder();
        public static ColorHolder ColorBorderEntryFocused => GetColorHolder();
        public static ColorHolder ColorGrayishPurpleTransparent => GetColorHolder();
        public static ColorHolder ColorGrayEntryTransparent => GetColorHolder();
        public static ColorHolder ColorGrayishEntry => GetColorHolder();
        public static ColorHolder ColorLightGrayBackground => GetColorHolder();
        public static ColorHolder BorderChoiceColor => GetColorHolder();
        public static ColorHolder BottomSheetDivider => GetColorHolder();
        public static ColorHolder ColorPurple10 => GetColorHolder();
        public static ColorHolder ColorShade02 => GetColorHolder();
        public static ColorHolder Accent02Color => GetColorHolder();
        public static ColorHolder Neutral02Color => GetColorHolder();
        public static ColorHolder Neutral03Color => GetColorHolder();
        public static ColorHolder Neutral05Color => GetColorHolder();
        public static ColorHolder Neutral10Color => GetColorHolder();
        public static ColorHolder Neutral20Color => GetColorHolder();
        public static ColorHolder Neutral40Color => GetColorHolder();
        public static ColorHolder Neutral60Color => GetColorHolder();
        public static ColorHolder Primary05Color => GetColorHolder();
        public static ColorHolder Primary10Color => GetColorHolder();
        public static ColorHolder Primary20Color => GetColorHolder();
        public static ColorHolder Primary40Color => GetColorHolder();
        public static ColorHolder Primary60Color => GetColorHolder();
        public static ColorHolder Primary80Color => GetColorHolder();
        public static ColorHolder Primary120Color => GetColorHolder();

        /// <summary>
        /// With no explicit argument the compiler supplies the calling property's name, so Red
        /// gives "Red", which becomes the resource key.
        /// </summary>
        private static ColorHolder GetColorHolder([CallerMemberName] string propertyName = null)
        {
            // Both lambdas capture the name, and the lookup waits until the holder is first asked
            // for a color.
            return new ColorHolder(() => GetColor(propertyName!), () => GetSKColor(propertyName!));
        }

        /// <summary>
        /// Both caches are keyed by resource name. ConcurrentDictionary lets several threads read
        /// and add without locks, though GetOrAdd may run its factory more than once under
        /// contention and keep one result.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Color> Colors = new ConcurrentDictionary<string, Color>();
        private static readonly ConcurrentDictionary<string, SKColor> SkColors = new ConcurrentDictionary<string, SKColor>();

        private static Color GetColor(string name)
        {
            // Application.Current is dereferenced here, so reading a color before an application
            // object exists fails.
            return Colors.GetOrAdd(name, (key) => Application.Current.Resources.GetResource<Color>(key));
        }

        private static SKColor GetSKColor(string name)
        {
            // The Skia color is derived from GetColor, so the resource is read through the same
            // Forms cache and both color forms agree for a given name.
            return SkColors.GetOrAdd(name, (key) => GetColor(key).ToSKColor());
        }
    }
}
