// Stand-in for Syncfusion's SfChat message types (Syncfusion.XForms.Chat, assembly
// Syncfusion.SfChat.XForms): the author, text message, typing indicator and send event our teacher
// chat uses.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.Chat
{
    public class Author
    {
        public string Name { get; set; }
        public ImageSource Avatar { get; set; }
    }

    public interface ITextMessage
    {
        Author Author { get; set; }
        string Text { get; set; }
    }

    public class TextMessage : ITextMessage
    {
        public Author Author { get; set; }
        public string Text { get; set; }
    }

    public enum AvatarViewType
    {
        None,
        Image
    }

    /// <summary>
    /// Disposable like the control's other parts; it holds nothing to release.
    /// </summary>
    public class ChatTypingIndicator : System.IDisposable
    {
        public void Dispose()
        {
        }

        public string Text { get; set; }
        public IEnumerable<Author> Authors { get; set; }
        public AvatarViewType AvatarViewType { get; set; }
    }

    /// <summary>
    /// Passed to SendMessageCommand. A handler that sets Handled adds the message itself; otherwise
    /// the chat adds it and clears the editor.
    /// </summary>
    public class SendMessageEventArgs : System.EventArgs
    {
        public ITextMessage Message { get; set; }
        public bool Handled { get; set; }
    }
}

namespace Syncfusion.SfChat.XForms
{
    // Our code imports this namespace without using a type from it; the internal type only makes
    // the namespace exist.
    internal static class NamespaceMarker
    {
    }
}
