/*
 * Holds one touch point's fixed start position and its current position. The current position
 * begins equal to the start and is updated by callers.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
	public class FingerInfo
	{
		private readonly SKPoint _StartLocation;
		public SKPoint StartLocation
		{
			get { return _StartLocation; }
		}

		private SKPoint _CurrentLocation;
		public SKPoint CurrentLocation
		{
			get { return _CurrentLocation; }
			set { _CurrentLocation = value; }
		}

		public FingerInfo(SKPoint startLocation)
		{
			_StartLocation = startLocation;
			CurrentLocation = startLocation;
		}
	}
}
