/*
 * Message names for in-app messaging, grouped by area; each value equals its constant's name.
 */
namespace Welrito.Mobile.Constants
{
	public static class Messages
	{
		public const string InstrumentInvalidate = nameof(InstrumentInvalidate);

		public static class FeedbackProcessor
		{
			public const string ProcessingDone = nameof(ProcessingDone);
		}
	}
}
