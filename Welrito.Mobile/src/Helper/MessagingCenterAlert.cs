/*
 * Plain data holder for an alert's title, message, cancel text and an action to run on completion.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    public class MessagingCenterAlert
    {
        public static void Init()
        {
            var now = DateTime.UtcNow;
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
        public Action OnCompleted { get; set; }
    }
}
