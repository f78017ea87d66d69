/*
 * Keys identifying cached styles for each kind of drawn score element, button and text.
 */
namespace Welrito.Mobile.CanvasComponents
{
	public enum StyleCacheKey
	{
		Note,
		Line,
		Stem,
		EarlyLate,
		Rest,
		Clef,
		Music,
		BeatSign,
		SystemLine,
		ButtonStroke,
		StartStopButtonCountdownText,
		StartStopButtonText,
		CpuHint,
		TupletText,
		TupletLine
	}
}
