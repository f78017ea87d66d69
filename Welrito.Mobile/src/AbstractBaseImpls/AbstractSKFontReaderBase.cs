/*
 * Loads the Bravura, Yrsa bold and FontAwesome typefaces through the subclass's ReadFont, retrying
 * when a load fails. Results are cached in static fields, so every instance shares one typeface
 * per font.
 */
using NLog;
using Welrito.Mobile.Api;
using SkiaSharp;

namespace Welrito.Mobile.AbstractBaseImpls
{
	public abstract class AbstractSKFontReaderBase : ISKFontReader
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		private const string FontsDirectory = "Fonts";
		private const int MaxFontLoadRetries = 5;

		private static readonly SKFontInfo
			Bravura = new SKFontInfo(nameof(Bravura), $"{FontsDirectory}/Bravura.otf");

		private static readonly SKFontInfo
			YrsaBold = new SKFontInfo("Yrsa", $"{FontsDirectory}/Yrsa-Bold.ttf");

		private static readonly SKFontInfo
			FontAwsome = new SKFontInfo("FontAwesome", $"{FontsDirectory}/FontAwesome.otf");

		private static SKTypeface _bravuraTypeface;
		private static SKTypeface _yrsaTypeface;
		private static SKTypeface _fontAwsomeTypeface;

		/// <summary>
		/// A null result is not cached, so the next call tries loading again.
		/// </summary>
		public SKTypeface GetBravura() => _bravuraTypeface ?? (_bravuraTypeface = ReadFontWithRetries(Bravura));

		public SKTypeface GetYrsaBold() => _yrsaTypeface ?? (_yrsaTypeface = ReadFontWithRetries(YrsaBold));

		public SKTypeface GetFontAwesome() =>
			_fontAwsomeTypeface ?? (_fontAwsomeTypeface = ReadFontWithRetries(FontAwsome));

		/// <summary>
		/// Makes at most six attempts: one initial load and five retries. Each retry is logged as
		/// an error, a final failure is logged as fatal, and null is returned.
		/// </summary>
		private SKTypeface ReadFontWithRetries(SKFontInfo fontInfo)
		{
			SKTypeface result = ReadFont(fontInfo);
			int loadAttempts = 0;
			while (result == null && loadAttempts < MaxFontLoadRetries)
			{
				loadAttempts++;
				Logger.Error("failed to load font {0}, retry number {1}", fontInfo.FontName, loadAttempts);
				result = ReadFont(fontInfo);
			}

			if (result == null)
			{
				Logger.Fatal("failed to load font {0}, although {1} retries were performed", fontInfo.FontName,
					loadAttempts);
			}

			return result;
		}

		protected abstract SKTypeface ReadFont(SKFontInfo fontInfo);

		/// <summary>
		/// FileName is a path under the Fonts directory, for example "Fonts/Bravura.otf".
		/// </summary>
		protected struct SKFontInfo
		{
			public string FontName { get; }
			public string FileName { get; }

			public SKFontInfo(string fontName, string fileName)
			{
				FontName = fontName;
				FileName = fileName;
			}
		}
	}
}
