/*
 * Names the two clefs that ICharMapper.MapClefToChar accepts.
 */
namespace Welrito.Mobile.FontMapping.Types
{
    public enum Clef
    {
        TREBLE, BASS
    }
}
