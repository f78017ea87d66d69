/*
 * Holds the result of an app version check as three optional values: whether a newer version
 * exists, whether that version is mandatory, and where to get it. Two
 * DeserializeAppVersionCheckResponse overloads, one over a Newtonsoft JToken and one over a
 * System.Text.Json JsonElement, walk the object's properties the same way. Both build the model
 * through the internal constructor, and the converters in the serialization part call them.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class AppVersionCheckResponse
    {
        /// <summary>
        /// Parameterless, so all three properties start as null until they are set.
        /// </summary>
        public AppVersionCheckResponse()
        {
        }

        internal AppVersionCheckResponse(bool? newerVersionAvailable, bool? newerVersionMandatory, string newVersionUrl)
        {
            NewerVersionAvailable = newerVersionAvailable;
            NewerVersionMandatory = newerVersionMandatory;
            NewVersionUrl = newVersionUrl;
        }

        public bool? NewerVersionAvailable { get; set; }
        public bool? NewerVersionMandatory { get; set; }
        public string NewVersionUrl { get; set; }

        /// <summary>
        /// Each Optional starts at its default, an explicit JSON null assigns null, and a value
        /// assigns that value. Names not listed here are skipped. A repeated name overwrites the
        /// earlier value, so {"newerVersionAvailable":true,"newerVersionAvailable":false} gives
        /// false. The collected Optionals then pass through Optional.ToNullable and .Value into the
        /// constructor.
        /// </summary>
        internal static AppVersionCheckResponse DeserializeAppVersionCheckResponse(JToken element)
        {
            Optional<bool?> newerVersionAvailable = default;
            Optional<bool?> newerVersionMandatory = default;
            Optional<string> newVersionUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("newerVersionAvailable"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        newerVersionAvailable = null;
                    }
                    else
                    {
                        newerVersionAvailable = property.Item2.GetBoolean();
                    }
                    continue;
                }
                if (property.NameEquals("newerVersionMandatory"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        newerVersionMandatory = null;
                    }
                    else
                    {
                        newerVersionMandatory = property.Item2.GetBoolean();
                    }
                    continue;
                }
                if (property.NameEquals("newVersionUrl"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        newVersionUrl = null;
                    }
                    else
                    {
                        newVersionUrl = property.Item2.GetString();
                    }
                    continue;
                }
            }
            return new AppVersionCheckResponse(Optional.ToNullable(newerVersionAvailable), Optional.ToNullable(newerVersionMandatory), newVersionUrl.Value);
        }

        /// <summary>
        /// Same mapping as the JToken overload, but over a JsonElement. EnumerateObject throws
        /// InvalidOperationException if the element is not an object, and GetBoolean throws for a
        /// non-null value that is not true or false.
        /// </summary>
        internal static AppVersionCheckResponse DeserializeAppVersionCheckResponse(JsonElement element)
        {
            Optional<bool?> newerVersionAvailable = default;
            Optional<bool?> newerVersionMandatory = default;
            Optional<string> newVersionUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("newerVersionAvailable"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        newerVersionAvailable = null;
                    }
                    else
                    {
                        newerVersionAvailable = property.Value.GetBoolean();
                    }
                    continue;
                }
                if (property.NameEquals("newerVersionMandatory"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        newerVersionMandatory = null;
                    }
                    else
                    {
                        newerVersionMandatory = property.Value.GetBoolean();
                    }
                    continue;
                }
                if (property.NameEquals("newVersionUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        newVersionUrl = null;
                    }
                    else
                    {
                        // GetString returns the text as given, so the URL is neither checked nor
                        // parsed here.
                        newVersionUrl = property.Value.GetString();
                    }
                    continue;
                }
            }
            // All three values are collected before the constructor runs, so the order of
            // properties in the input does not matter.
            return new AppVersionCheckResponse(Optional.ToNullable(newerVersionAvailable), Optional.ToNullable(newerVersionMandatory), newVersionUrl.Value);
        }
    }
}
