namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Defines a push notification
    /// </summary>
    public class PushNotification
    {
        /// <summary>
        /// Initializes a new instance of the PushNotification class.
        /// </summary>
        public PushNotification() { }

        /// <summary>
        /// Initializes a new instance of the PushNotification class.
        /// </summary>
        public PushNotification(string name = default(string), string title = default(string), string body = default(string), IDictionary<string, string> customData = default(IDictionary<string, string>))
        {
            // Every argument is optional and there is no Validate method, so a notification with
            // all fields null can be built and serialized.
            Name = name;
            Title = title;
            Body = body;
            // The dictionary is stored by reference; later changes made by the caller show up in
            // this notification.
            CustomData = customData;
        }

        /// <summary>
        /// Gets or sets name of the notification to be used by the mobile app.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets title of the push notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets body of the push notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "body")]
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets custom data.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "customData")]
        public IDictionary<string, string> CustomData { get; set; }
    }
}
