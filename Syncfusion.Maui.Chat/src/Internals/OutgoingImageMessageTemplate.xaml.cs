/*
 * Lays out an outgoing chat message that shows an image, with the constructor building the view
 * from XAML and SetStyle adding image borders and size bindings tied to the owning Chat. Tapping
 * forwards the bound message to Chat.
 */
using System;
using Syncfusion.Maui.Chat.Helpers;
namespace Syncfusion.Maui.Chat.Internals
{
    public partial class OutgoingImageMessageTemplate : OutgoingMessageTemplate
    {
        public OutgoingImageMessageTemplate()
        {
            InitializeComponent();
        }

        protected override void SetStyle()
        {
            // Base styling runs first, so any property set again below replaces what the base set.
            base.SetStyle();
            outgoingActualMessageBorder.IsVisible = true;
            outgoingtextMessageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(Chat, "Outgoing", 8) };
            // GetType passes the runtime type name, so a subclass is checked under its own name.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(GetType().ToString()))
                outgoingtextMessageContainer.SetBinding(BackgroundProperty, new Binding("OutgoingMessageBackground", source: Chat.ChatStyle));

            OutgoingMessageTextView.SetStyle(Chat);
            imageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius=6 };
            imageBorder.StrokeThickness=1;
            imageBorder.SetBinding(Border.StrokeProperty, new Binding("OutgoingImageStroke", source: Chat.ChatStyle));
            // The "." path binds the whole message, and each converter receives Chat as its
            // parameter.
            chatImageView.Image.SetBinding(WidthRequestProperty, new Binding(".", converter: new ImageWidthConverter(), converterParameter: Chat));
            chatImageView.Image.SetBinding(HeightRequestProperty, new Binding(".", converter: new ImageHeightConverter(), converterParameter: Chat));
            outgoingtextMessageBorder.SetBinding(WidthRequestProperty, new Binding(".", converter: new ImageMessageWidthConverter(), converterParameter: Chat));
        }

        private void OnImageMessageTapped(object sender, EventArgs e)
        {
            // If the context is not an IImageMessage, the cast gives null, and null is passed on.
            Chat.RaiseImageMessageTapped(BindingContext as IImageMessage);
        }

    }
}
