/*
 * A system chat message whose text comes from the TeacherAiNoInternet resource when it is
 * constructed.
 */
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.Model.Chat
{
    public class NoInternetSystemMessage : SystemMessage
    {
        public NoInternetSystemMessage()
        {
            Text = ResxHelper.Localize("TeacherAiNoInternet");
        }
    }
}
