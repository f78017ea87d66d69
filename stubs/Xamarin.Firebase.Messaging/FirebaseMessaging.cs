// Stand-in for the Firebase messaging binding. The device's token is a local one made once per
// process; messages and new tokens reach the app's service through FirebaseMessagingService.Deliver*
// (for whoever stands in for the push server).
using System;
using System.Collections.Generic;
using Android.App;

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        private static readonly Lazy<FirebaseMessaging> Default = new Lazy<FirebaseMessaging>(() => new FirebaseMessaging());

        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance => Default.Value;

        /// <summary>This device's registration token.</summary>
        public string Token { get; } = "standin-fcm-" + Guid.NewGuid().ToString("N");

        public global::Android.Gms.Tasks.Task GetToken() => global::Android.Gms.Tasks.Task.FromResult(new Java.Lang.String(Token));
    }

    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        /// <summary>Hands a message to this service as the push server would.</summary>
        public void DeliverMessage(IDictionary<string, string> data) => OnMessageReceived(new RemoteMessage(data));

        public void DeliverNewToken(string token) => OnNewToken(token);
    }
}
