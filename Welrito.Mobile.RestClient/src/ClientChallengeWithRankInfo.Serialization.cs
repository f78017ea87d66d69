/*
 * Reads and writes ClientChallengeWithRankInfo as JSON for Newtonsoft.Json and System.Text.Json,
 * nesting a full ClientChallengeWithNow object under "challengeWithNow" next to an optional
 * integer "rank". The writers always emit challengeWithNow and emit rank only when
 * Optional.IsDefined reports it set, writing a JSON null in the null branch. The readers match
 * keys by name and pass the nested object to ClientChallengeWithNow's reader for the same library.
 * They finish through the internal constructor, which has no null check, so a payload without
 * "challengeWithNow" gives a model whose ChallengeWithNow is null.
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
    public partial class ClientChallengeWithRankInfo : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft writer, reached from
        /// ClientChallengeWithRankInfoNewtonsoftConverter.WriteJson.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeWithNow");
            writer.WriteObjectValue(ChallengeWithNow);
            if (Optional.IsDefined(Rank))
            {
                if (Rank != null)
                {
                    writer.WritePropertyName("rank");
                    writer.WriteNumberValue(Rank.Value);
                }
                else
                {
                    writer.WriteNull("rank");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft reader. An explicit "rank": null is stored as null before GetInt32 is
        /// reached, so a null never goes through the integer conversion.
        /// </summary>
        internal static ClientChallengeWithRankInfo DeserializeClientChallengeWithRankInfo(JToken element)
        {
            ClientChallengeWithNow challengeWithNow = default;
            Optional<int?> rank = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeWithNow"))
                {
                    challengeWithNow = ClientChallengeWithNow.DeserializeClientChallengeWithNow(property.Item2);
                    continue;
                }
                if (property.NameEquals("rank"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        rank = null;
                        continue;
                    }
                    rank = property.Item2.GetInt32();
                    continue;
                }
            }
            // Optional.ToNullable turns the Optional<int?> into the plain int? that the internal
            // constructor takes.
            return new ClientChallengeWithRankInfo(challengeWithNow, Optional.ToNullable(rank));
        }

        /// <summary>
        /// Mirror of Write(JsonWriter) for Utf8JsonWriter. The keys and the rank rule should stay
        /// identical in both.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeWithNow");
            writer.WriteObjectValue(ChallengeWithNow);
            if (Optional.IsDefined(Rank))
            {
                if (Rank != null)
                {
                    writer.WritePropertyName("rank");
                    writer.WriteNumberValue(Rank.Value);
                }
                else
                {
                    writer.WriteNull("rank");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json reader. JsonElement.GetInt32 throws FormatException for a rank such as
        /// 3.5 or 2147483648 that does not fit an Int32, and InvalidOperationException for a
        /// non-number such as "3".
        /// </summary>
        internal static ClientChallengeWithRankInfo DeserializeClientChallengeWithRankInfo(JsonElement element)
        {
            ClientChallengeWithNow challengeWithNow = default;
            Optional<int?> rank = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeWithNow"))
                {
                    challengeWithNow = ClientChallengeWithNow.DeserializeClientChallengeWithNow(property.Value);
                    continue;
                }
                if (property.NameEquals("rank"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        rank = null;
                        continue;
                    }
                    rank = property.Value.GetInt32();
                    continue;
                }
            }
            return new ClientChallengeWithRankInfo(challengeWithNow, Optional.ToNullable(rank));
        }
    }
}
