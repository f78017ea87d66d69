/*
 * Loads a fixed set of font files from a Fonts folder as SkiaSharp typefaces, and keeps each one
 * in a static cache that every instance and subclass shares. Subclasses supply the file reading
 * through ReadFont. Each public getter goes through ReadFontSafe, which retries a failed read a
 * bounded number of times and logs the outcome. The static constructor builds the paths once,
 * before any getter runs.
 */
using NLog;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
    public abstract class AbstractSKFontReaderBase : ISKFontReader
    {
        #region Private Constants

        private const string FolderName = "Fonts";
        /// <summary>
        /// Counts extra attempts after the first read, so ReadFontSafe reads a path at most six
        /// times per call.
        /// </summary>
        private const int MaxRetryCount = 5;

        #endregion

        #region Private Fields

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        #endregion

        #region Private Properties

        private static string BravuraFilePath { get; }
        private static string YrsaBoldFilePath { get; }
        private static string FontAwesomeFilePath { get; }
        private static string LatoRegularPath { get; }
        private static string LatoBoldItalicPath { get; }
        private static string LatoBlackPath { get; }
        private static string SquadRegularPath { get; }

        /// <summary>
        /// The caches are static, so a typeface loaded through one reader is returned by all of
        /// them. A null result leaves the cache empty, so the next getter call tries the read
        /// again.
        /// </summary>
        private static SKTypeface BravuraCache;
        private static SKTypeface YrsaBoldCache;
        private static SKTypeface FontAwesomeCache;
        private static SKTypeface LatoRegularCache;
        private static SKTypeface LatoBoldItalicCache;
        private static SKTypeface LatoBlackCache;
        private static SKTypeface SquadRegularCache;

        #endregion

        public SKTypeface GetBravura()
        {
            return BravuraCache ?? (BravuraCache = ReadFontSafe(BravuraFilePath));
        }

        public SKTypeface GetYrsaBold()
        {
            return YrsaBoldCache ?? (YrsaBoldCache = ReadFontSafe(YrsaBoldFilePath));
        }

        public SKTypeface GetFontAwesome()
        {
            return FontAwesomeCache ?? (FontAwesomeCache = ReadFontSafe(FontAwesomeFilePath));
        }

        public SKTypeface GetLatoRegular()
        {
            return LatoRegularCache ?? (LatoRegularCache = ReadFontSafe(LatoRegularPath));
        }

        public SKTypeface GetLatoBoldItalic()
        {
            return LatoBoldItalicCache ?? (LatoBoldItalicCache = ReadFontSafe(LatoBoldItalicPath));
        }

        public SKTypeface GetLatoBlack()
        {
            return LatoBlackCache ?? (LatoBlackCache = ReadFontSafe(LatoBlackPath));
        }

        public SKTypeface GetSquadRegular()
        {
            return SquadRegularCache ?? (SquadRegularCache = ReadFontSafe(SquadRegularPath));
        }

        #region Private Methods

        /// <summary>
        /// Returns the first non-null typeface, or null once every retry has failed. Each failed
        /// retry logs an error, and running out of retries logs a fatal entry instead of throwing.
        /// </summary>
        private SKTypeface ReadFontSafe(string path)
        {
            SKTypeface fontTypeface = ReadFont(path);

            int retry = 0;
            while (fontTypeface == null && retry < MaxRetryCount)
            {
                retry++;
                Log.Error("failed to load font {0}, retry number {1}", path, retry);
                fontTypeface = ReadFont(path);
            }
            if (fontTypeface == null)
            {
                Log.Fatal("failed to load font {0}, although {1} retries were performed", path, retry);
            }

            return fontTypeface;
        }

        /// <summary>
        /// A null return counts as a failed read and is retried, while an exception thrown here is
        /// not caught by ReadFontSafe.
        /// </summary>
        protected abstract SKTypeface ReadFont(string fontPath);
        #endregion

        #region Static Ctor
        /// <summary>
        /// Paths are relative and joined to the folder name with a forward slash, giving for
        /// example Fonts/Bravura.otf; ReadFont decides how they are resolved.
        /// </summary>
        static AbstractSKFontReaderBase()
        {
            BravuraFilePath = FolderName + "/Bravura.otf";
            YrsaBoldFilePath = FolderName + "/Yrsa-Bold.ttf";
            FontAwesomeFilePath = FolderName + "/FontAwesome.otf";
            LatoRegularPath = FolderName + "/Lato-Regular.ttf";
            LatoBoldItalicPath = FolderName + "/Lato-BoldItalic.ttf";
            LatoBlackPath = FolderName + "/Lato-Black.ttf";
            SquadRegularPath = FolderName + "/Squad-Regular.otf";
        }
        #endregion
    }

}
