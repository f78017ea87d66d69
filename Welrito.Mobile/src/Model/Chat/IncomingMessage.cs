/*
 * A chat message from another author, carrying the Id that TextIdMessage adds.
 */
using Syncfusion.XForms.Chat;

namespace Welrito.Mobile.Model.Chat
{
    public class IncomingMessage : TextIdMessage
    {
        public IncomingMessage(string id, Author author, string text) : base(id, author, text)
        {
        }
    }
}
