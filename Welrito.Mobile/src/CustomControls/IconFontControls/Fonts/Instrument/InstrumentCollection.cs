/*
 * Fills the icon table for the instrument icon font by pairing each string key with a single char
 * code. The constructor adds 101 entries to the Icons collection inherited from IconCollectionBase
 * and holds no other state. The Instrument class builds one InstrumentCollection and passes its
 * Icons to the IconFontBase constructor, along with the font family name and the font file path,
 * so the entries here become that font's icon table. Every key shares the "instrument-" prefix.
 */
using Plugin.XamarinFormsIconFont.Abstractions;

namespace Welrito.Mobile.CustomControls.IconFontControls.Fonts.Instrument
{
    /// <summary>
    /// Collection of the Unicode Property Names of the Instruments
    /// </summary>
    public class InstrumentCollection : IconCollectionBase
    {
        /// <summary>
        /// Initializes a new instance of the Instruments
        /// </summary>
        public InstrumentCollection()
        {
            Icons.Add("instrument-accordion", '\uf100');
            Icons.Add("instrument-acoustic-guitar", '\uf101');
            Icons.Add("instrument-alboka", '\uf102');
            Icons.Add("instrument-bagpipes", '\uf103');
            Icons.Add("instrument-balalaika", '\uf104');
            Icons.Add("instrument-banjo", '\uf105');
            Icons.Add("instrument-barytone", '\uf106');
            Icons.Add("instrument-bass", '\uf107');
            Icons.Add("instrument-bass-1", '\uf108');
            Icons.Add("instrument-bassoon", '\uf109');
            Icons.Add("instrument-bells", '\uf10a');
            Icons.Add("instrument-bongos", '\uf10b');
            Icons.Add("instrument-cabasa", '\uf10c');
            Icons.Add("instrument-cajon", '\uf10d');
            Icons.Add("instrument-castanets", '\uf10e');
            Icons.Add("instrument-cello", '\uf10f');
            Icons.Add("instrument-chimes", '\uf110');
            Icons.Add("instrument-cigar-box-guitar", '\uf111');
            Icons.Add("instrument-clarinet", '\uf112');
            Icons.Add("instrument-clarinet-1", '\uf113');
            Icons.Add("instrument-clave", '\uf114');
            Icons.Add("instrument-concertina", '\uf115');
            Icons.Add("instrument-conch", '\uf116');
            Icons.Add("instrument-conga", '\uf117');
            Icons.Add("instrument-cowbell", '\uf118');
            Icons.Add("instrument-cymbals", '\uf119');
            Icons.Add("instrument-didgeridoo", '\uf11a');
            Icons.Add("instrument-djembe", '\uf11b');
            Icons.Add("instrument-double-bass", '\uf11c');
            Icons.Add("instrument-drum", '\uf11d');
            Icons.Add("instrument-drum-1", '\uf11e');
            Icons.Add("instrument-drum-2", '\uf11f');
            // Codes are written as literals rather than computed from position, so adding or
            // reordering a line shifts no other entry's code; a new entry needs its own literal.
            Icons.Add("instrument-drum-3", '\uf120');
            Icons.Add("instrument-drum-4", '\uf121');
            Icons.Add("instrument-drumsticks", '\uf122');
            Icons.Add("instrument-dulcimer", '\uf123');
            Icons.Add("instrument-dulzaina", '\uf124');
            Icons.Add("instrument-ektara", '\uf125');
            Icons.Add("instrument-electric-guitar", '\uf126');
            Icons.Add("instrument-flute", '\uf127');
            Icons.Add("instrument-flute-1", '\uf128');
            Icons.Add("instrument-flute-2", '\uf129');
            Icons.Add("instrument-flute-3", '\uf12a');
            Icons.Add("instrument-french-horn", '\uf12b');
            Icons.Add("instrument-gong", '\uf12c');
            Icons.Add("instrument-gong-1", '\uf12d');
            Icons.Add("instrument-guzheng", '\uf12e');
            Icons.Add("instrument-handpan", '\uf12f');
            Icons.Add("instrument-harmonica", '\uf130');
            Icons.Add("instrument-harmonium", '\uf131');
            Icons.Add("instrument-harp", '\uf132');
            Icons.Add("instrument-harp-1", '\uf133');
            Icons.Add("instrument-jug", '\uf134');
            Icons.Add("instrument-kazoo", '\uf135');
            Icons.Add("instrument-kemenche", '\uf136');
            Icons.Add("instrument-keyboard", '\uf137');
            Icons.Add("instrument-keytar", '\uf138');
            Icons.Add("instrument-keytar-1", '\uf139');
            Icons.Add("instrument-lute", '\uf13a');
            Icons.Add("instrument-mandolin", '\uf13b');
            Icons.Add("instrument-maracas", '\uf13c');
            Icons.Add("instrument-marimba", '\uf13d');
            Icons.Add("instrument-mouth-harp", '\uf13e');
            Icons.Add("instrument-multi-neck-guitar", '\uf13f');
            Icons.Add("instrument-oboe", '\uf140');
            Icons.Add("instrument-oboe-1", '\uf141');
            Icons.Add("instrument-ocarina", '\uf142');
            Icons.Add("instrument-omnichord", '\uf143');
            Icons.Add("instrument-organ", '\uf144');
            Icons.Add("instrument-organ-1", '\uf145');
            Icons.Add("instrument-organ-2", '\uf146');
            Icons.Add("instrument-percussion-instrument", '\uf147');
            Icons.Add("instrument-percussion-instruments", '\uf148');
            Icons.Add("instrument-piano", '\uf149');
            Icons.Add("instrument-piccolo", '\uf14a');
            Icons.Add("instrument-psaltery", '\uf14b');
            Icons.Add("instrument-resonator-guitar", '\uf14c');
            Icons.Add("instrument-santoor", '\uf14d');
            Icons.Add("instrument-saw", '\uf14e');
            Icons.Add("instrument-saxophone", '\uf14f');
            Icons.Add("instrument-shaker", '\uf150');
            Icons.Add("instrument-singing-bowl", '\uf151');
            Icons.Add("instrument-sitar", '\uf152');
            Icons.Add("instrument-spanish-guitar", '\uf153');
            Icons.Add("instrument-steel-guitar", '\uf154');
            Icons.Add("instrument-stylophone", '\uf155');
            Icons.Add("instrument-tambourine", '\uf156');
            Icons.Add("instrument-tambourine-1", '\uf157');
            Icons.Add("instrument-theremin", '\uf158');
            Icons.Add("instrument-triangle", '\uf159');
            Icons.Add("instrument-trombone", '\uf15a');
            Icons.Add("instrument-trumpet", '\uf15b');
            Icons.Add("instrument-tuba", '\uf15c');
            Icons.Add("instrument-ukelele", '\uf15d');
            Icons.Add("instrument-veena", '\uf15e');
            Icons.Add("instrument-vihuela", '\uf15f');
            Icons.Add("instrument-violin", '\uf160');
            Icons.Add("instrument-whistle", '\uf161');
            Icons.Add("instrument-wood-block", '\uf162');
            Icons.Add("instrument-xylophone", '\uf163');
            Icons.Add("instrument-euphonium", '\uc001');
        }
    }
}
