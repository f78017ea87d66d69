using Plugin.XamarinFormsIconFont.Abstractions;

namespace Welrito.Mobile.CustomControls.IconFontControls.Fonts.Instrument
{
    /// <summary>
    /// Instrument IconFont
    /// </summary>
    public sealed class Instrument : IconFontBase
    {
        /// <summary>
        /// Icons that using a Unicode Property Names.
        /// </summary>
        public Instrument() : base("icomoon", "Fonts/Instruments.ttf#Instruments", new InstrumentCollection().Icons) { }
    }
}
