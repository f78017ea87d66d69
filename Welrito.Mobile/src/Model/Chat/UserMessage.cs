/*
 * A chat message written by the app's user, built from App.User at the moment it is constructed.
 */
using Syncfusion.XForms.Chat;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.Chat
{
    public class UserMessage : TextIdMessage
    {
        /// <summary>
        /// A blank or whitespace picture URL falls back to userplaceholder.png; either string is
        /// converted implicitly to an ImageSource.
        /// </summary>
        public UserMessage(string id, string text, string userPictureUrl) : base(id, new Author
        {
            Name = App.User.Nickname,
            Avatar = string.IsNullOrWhiteSpace(userPictureUrl) ? (ImageSource)"userplaceholder.png" : userPictureUrl
        }, text)
        {
        }
    }
}
