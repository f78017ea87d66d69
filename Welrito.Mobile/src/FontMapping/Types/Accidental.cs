/*
 * Accidental kinds passed to ICharMapper.MapAccidentalToChar.
 */
namespace Welrito.Mobile.FontMapping.Types
{
	public enum Accidental
	{
		FLAT,
		SHARP,
		NEUTRAL,
		DOUBLE_SHARP,
		DOUBLE_FLAT
	}
}
