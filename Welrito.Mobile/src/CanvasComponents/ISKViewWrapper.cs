/*
 * Wraps a SkiaSharp Forms view: exposes the Forms View, touch and paint events, a switch for touch
 * handling, and a draw loop governed by a cancellation token.
 */
using System;
using System.Threading;
using Welrito.Mobile.Views.Base;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
	public interface ISKViewWrapper : IDisposable, IHasSkia
	{
		bool UseEmulator { get; }
		View View { get; }
		bool EnableTouchEvents { get; set; }
		event EventHandler<SKTouchEventArgs> Touch;
		event EventHandler<PaintSurfaceEventArgs> PaintSurface;

		void RunDrawLoop(CancellationToken cancellationToken);
	}
}
