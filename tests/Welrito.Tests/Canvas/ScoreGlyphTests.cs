using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.FontMapping;
using Xunit;
using Clef = Welrito.Mobile.CanvasComponents.FontMapping.Types.Clef;

namespace Welrito.Tests.Canvas
{
    public class ScoreGlyphTests
    {
        [Fact]
        public void KeyChangeCancelsTheOldAccidentalsWithNaturalsBeforeTheNewKey()
        {
            // D major to F major on a bass staff: both sharps are cancelled, then the flat follows.
            var entries = KeySignatureGenerator.GetKeySignatureChangeEntries(2, -1, Clef.Bass);

            Assert.Equal(new[] { (Accidental.Natural, 3), (Accidental.Natural, 0), (Accidental.Flat, -1) }, entries);
        }

        [Fact]
        public void DynamicsMapToTheirSmuflGlyphs()
        {
            var mapper = new BravuraCharMapper();

            Assert.Equal('\uE52C', mapper.MapDynamicsToChar(new Dynamics { Type = DynamicsType.Mp }));
            Assert.Equal('\uE52D', mapper.MapDynamicsToChar(new Dynamics { Type = DynamicsType.Mf }));
            Assert.Equal('\uE52F', mapper.MapDynamicsToChar(new Dynamics { Type = DynamicsType.Ff }));
        }
    }
}
