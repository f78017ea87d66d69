/*
 * An abstract Syncfusion TextMessage that adds a read-only Id; the Id is set once, together with
 * the author and text, in the constructor.
 */
using Syncfusion.XForms.Chat;

namespace Welrito.Mobile.Model.Chat
{
    public abstract class TextIdMessage : TextMessage
    {
        public string Id { get; }

        public TextIdMessage(string id, Author author, string text)
        {
            Id = id;
            Author = author;
            Text = text;
        }
    }
}
