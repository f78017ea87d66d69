/*
 * Entry durations from a whole note down to a sixty-fourth, each half the previous one.
 */
namespace Welrito.Mobile.CanvasComponents.Entry
{
	public enum CanvasEntryLength
	{
		FULL,
		HALF,
		QUATER,
		EIGHTH,
		SIXTEENTH,
		THIRTYSECOND,
		SIXTYFOURTH
	}
}
