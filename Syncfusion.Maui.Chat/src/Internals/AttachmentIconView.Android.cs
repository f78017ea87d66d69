/*
 * Attachment button icon on Android. It tracks hover and press state from pointer touches and
 * redraws after every touch. It paints the state as filled circles behind the icon and recolors
 * the footer's attachment glyph to match hovering. A tap raises the chat's attachment event and
 * command. The colors come from the chat's ChatStyle, so Chat must be set before drawing.
 */
using System;
using Syncfusion.Maui.Chat;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Chat.Internals
{
    #region Class
    /// <summary>
    /// Represents the AttachmentIconView contentview.
    /// </summary>
    internal partial class AttachmentIconView : SfContentView, ITouchListener, ITapGestureListener
    {
        #region Method

        public void OnTouch(PointerEventArgs e)
        {
            // On release the pointer is still over the icon, so pressing ends and hover resumes.
            // Only Exited and Cancelled clear hover.
            if (e.Action == PointerActions.Released)
            {
                isPressed = false;
                isHover = true;
            }
            else if (e.Action == PointerActions.Exited)
            {
                isHover = false;
            }
            else if (e.Action == PointerActions.Pressed)
            {
                isPressed = true;
            }
            else if (e.Action == PointerActions.Cancelled)
            {
                isPressed = false;
                isHover = false;
            }
            // Redrawn for every touch action, including ones that change no state.
            InvalidateDrawable();
        }

        public void OnTap(TapEventArgs e)
        {
            OnAttachmentIconTapped();
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // The hover circle is drawn first, so a pressed circle paints over it.
            DrawHoverHighlight(canvas, dirtyRect);
            DrawPressedHighlight(canvas, dirtyRect);
        }

        private void DrawHoverHighlight(ICanvas canvas, RectF rectF)
        {
            if (isHover)
            {
                // Reset the attachment icon hover background using chatstyle HoveredAttachmentBackground property.
                canvas.FillColor = this.Chat.ChatStyle.HoveredAttachmentBackground;
                // Drawing also updates the footer's glyph color, so each redraw keeps the icon
                // text color in step with isHover.
                this.Chat.FooterView.SetAttachmentIconColor(true);
            }
            else
            {
                canvas.FillColor = Colors.Transparent;
                this.Chat.FooterView.SetAttachmentIconColor(false);
            }
            // The radius is fixed at 20 around the centre of the dirty rectangle, whatever the
            // view's size.
            canvas.FillCircle(rectF.Center, 20);
        }
        
        private void DrawPressedHighlight(ICanvas canvas, RectF rectF)
        {
            if (isPressed)
            {
                // Reset the attachment icon pressed background using chatstyle PressedAttachmentBackground property.
                canvas.FillColor = this.Chat.ChatStyle.PressedAttachmentBackground;
            }
            else
            {
                canvas.FillColor = Colors.Transparent;
            }
            canvas.FillCircle(rectF.Center, 20);
        }
        
        private void OnAttachmentIconTapped()
        {
            this.Chat?.RaiseAttachmentButtonEventAndCommand();
        }
        #endregion
    }
    #endregion
}
