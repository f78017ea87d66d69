using System;
using System.Threading;

using SkiaSharp.Views.Forms;

using Xamarin.Forms;

using Welrito.Mobile.Common;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// Wraps a SkiaSharp Forms view so drawing code can use it without depending on a concrete view
    /// type.
    /// </summary>
    public interface ISKViewWrapper : IDisposable, IHasSkia
    {
        Lazy<Boolean> UseEmulator { get; }

        /// <summary>
        /// The Forms view to place in a layout.
        /// </summary>
        View View { get; }

        /// <summary>
        /// Enables the view para touch events such as click, .....
        /// 
        /// If this value was not set to true, the event attributes may be
        /// unknow to users of this library and if so, they are not able to
        /// access these protected propeties of Xamarin.Forms.View.
        /// </summary>
        Boolean EnableTouchEvents { get; set; }

        event EventHandler<SKTouchEventArgs> Touch;

        event EventHandler<PaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Keeps redrawing until the token is cancelled.
        /// </summary>
        void RunDrawLoop(
            CancellationToken cancellationToken);

        Boolean RegistrationDisabled { get; set; }
    }
}
