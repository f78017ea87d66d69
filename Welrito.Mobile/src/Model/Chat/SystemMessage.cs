/*
 * An abstract TextMessage subtype with no members of its own; both notice classes derive from it.
 */
using Syncfusion.XForms.Chat;

namespace Welrito.Mobile.Model.Chat
{
    public abstract class SystemMessage : TextMessage
    {
    }
}
