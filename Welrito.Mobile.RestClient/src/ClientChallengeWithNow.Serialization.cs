/*
 * Converts a ClientChallengeWithNow to and from JSON for both Newtonsoft.Json and
 * System.Text.Json, with one writer and one reader for each library. Both writers emit an object
 * with "challenge" and then "serverNow". Both readers walk the object's properties by name, so key
 * order does not matter, unknown keys are skipped, and a repeated key overwrites the earlier
 * value. The readers finish in the public constructor, so its null check on challenge also applies
 * to parsed input.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ClientChallengeWithNow : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft writer, called from ClientChallengeWithNowNewtonsoftConverter.WriteJson. The
        /// nested challenge is handed to WriteObjectValue instead of being written field by field
        /// here.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challenge");
            writer.WriteObjectValue(Challenge);
            writer.WritePropertyName("serverNow");
            // "O" is the round-trip format specifier, matching the "O" the readers pass to
            // GetDateTimeOffset.
            writer.WriteStringValue(ServerNow, "O");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft reader, given the JObject that ReadJson loads. Example: an object holding
        /// only "serverNow" leaves challenge null, and the constructor call at the end then throws
        /// ArgumentNullException.
        /// </summary>
        internal static ClientChallengeWithNow DeserializeClientChallengeWithNow(JToken element)
        {
            ClientChallenge challenge = default;
            // A missing "serverNow" key does not fail; the value stays default(DateTimeOffset).
            DateTimeOffset serverNow = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challenge"))
                {
                    challenge = ClientChallenge.DeserializeClientChallenge(property.Item2);
                    continue;
                }
                if (property.NameEquals("serverNow"))
                {
                    serverNow = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
            }
            return new ClientChallengeWithNow(challenge, serverNow);
        }

        /// <summary>
        /// System.Text.Json counterpart of Write(JsonWriter), with the same keys in the same order,
        /// so a change to one belongs in both.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challenge");
            writer.WriteObjectValue(Challenge);
            writer.WritePropertyName("serverNow");
            writer.WriteStringValue(ServerNow, "O");
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json reader. ClientChallengeWithNowConverter.Read calls it with the document
        /// root, and ClientChallengeWithRankInfo's reader calls it with its nested
        /// "challengeWithNow" element; it follows the same rules as the JToken overload.
        /// </summary>
        internal static ClientChallengeWithNow DeserializeClientChallengeWithNow(JsonElement element)
        {
            ClientChallenge challenge = default;
            DateTimeOffset serverNow = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challenge"))
                {
                    challenge = ClientChallenge.DeserializeClientChallenge(property.Value);
                    continue;
                }
                if (property.NameEquals("serverNow"))
                {
                    serverNow = property.Value.GetDateTimeOffset("O");
                    continue;
                }
            }
            return new ClientChallengeWithNow(challenge, serverNow);
        }
    }
}
