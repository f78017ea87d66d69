/*
 * Clef kinds passed to ICharMapper.MapClefToChar.
 */
namespace Welrito.Mobile.FontMapping.Types
{
	public enum Clef
	{
		TREBLE,
		BASS
	}
}
