/*
 * A mutable model of a friend's id and name strings, bound by its attributes to the nested
 * converters in its serialization partial.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json.Serialization;
    using Azure;
    using Azure.Core;
    using global::Newtonsoft.Json;
    using Welrito.Mobile.RestClient.Internal;

    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookFriendConverter))]
    [global::Newtonsoft.Json.JsonConverter(typeof(FacebookFriendNewtonsoftConverter))]
    public partial class FacebookFriend
    {
        /// <summary>
        /// Leaves Id and Name null.
        /// </summary>
        public FacebookFriend()
        {
        }

        /// <summary>
        /// Used by both DeserializeFacebookFriend overloads.
        /// </summary>
        internal FacebookFriend(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }
    }
}
