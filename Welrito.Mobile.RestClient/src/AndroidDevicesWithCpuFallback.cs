/*
 * Holds a map from manufacturer to model names and moves it to and from JSON through either
 * Newtonsoft.Json or System.Text.Json. Each library reaches the type through the converter named
 * in its attribute: the Newtonsoft converter writes with Write(JsonWriter) and reads by loading a
 * JToken, and the System.Text.Json converter parses a JsonDocument and reads its root element.
 * Both readers look only for the "deviceInfos" property and build the same dictionary; both
 * writers emit an object with that one property.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// The Android devices that must draw on the CPU: device names (lists of models) keyed by
    /// manufacturer, as sent in the configuration.
    /// </summary>
    [JsonConverter(typeof(AndroidDevicesWithCpuFallbackNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AndroidDevicesWithCpuFallbackConverter))]
    public class AndroidDevicesWithCpuFallback : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="AndroidDevicesWithCpuFallback"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="deviceInfos"/> is null. </exception>
        public AndroidDevicesWithCpuFallback(IDictionary<string, IList<string>> deviceInfos)
        {
            // Rejecting null keeps DeviceInfos non-null; an empty dictionary is accepted.
            if (deviceInfos == null)
            {
                throw new ArgumentNullException(nameof(deviceInfos));
            }

            // The dictionary is stored as given rather than copied, so later changes the caller
            // makes to it show up here.
            DeviceInfos = deviceInfos;
        }

        public IDictionary<string, IList<string>> DeviceInfos { get; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("deviceInfos");
            writer.WriteObjectValue(DeviceInfos);
            writer.WriteEndObject();
        }

        /// <summary>
        /// A JSON null gives null; properties other than "deviceInfos" are ignored, and an object
        /// without it gives an empty map. For {"deviceInfos":{"m":["a","b"]}} the result maps "m"
        /// to a list holding "a" and "b".
        /// </summary>
        internal static AndroidDevicesWithCpuFallback DeserializeAndroidDevicesWithCpuFallback(JToken element)
        {
            if (element.Type == JTokenType.Null)
            {
                return null;
            }
            var deviceInfos = new Dictionary<string, IList<string>>();
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("deviceInfos"))
                {
                    foreach (var entry in property.Item2.EnumerateObject())
                    {
                        var models = new List<string>();
                        foreach (var item in entry.Item2.EnumerateArray())
                        {
                            models.Add(item.GetString());
                        }
                        deviceInfos.Add(entry.Item1, models);
                    }
                    continue;
                }
            }
            return new AndroidDevicesWithCpuFallback(deviceInfos);
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("deviceInfos");
            writer.WriteObjectValue(DeviceInfos);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same reading as the JToken overload over System.Text.Json: EnumerateArray throws if a
        /// manufacturer's value is not an array, and a JSON null item becomes a null model name.
        /// </summary>
        internal static AndroidDevicesWithCpuFallback DeserializeAndroidDevicesWithCpuFallback(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            var deviceInfos = new Dictionary<string, IList<string>>();
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("deviceInfos"))
                {
                    foreach (var entry in property.Value.EnumerateObject())
                    {
                        var models = new List<string>();
                        foreach (var item in entry.Value.EnumerateArray())
                        {
                            models.Add(item.GetString());
                        }
                        // JsonElement keeps repeated property names, so a manufacturer listed
                        // twice reaches Add and throws ArgumentException instead of merging the
                        // two lists.
                        deviceInfos.Add(entry.Name, models);
                    }
                    continue;
                }
            }
            return new AndroidDevicesWithCpuFallback(deviceInfos);
        }

        internal class AndroidDevicesWithCpuFallbackNewtonsoftConverter : JsonConverter<AndroidDevicesWithCpuFallback>
        {
            public override void WriteJson(JsonWriter writer, AndroidDevicesWithCpuFallback model, Newtonsoft.Json.JsonSerializer options)
            {
                // A missing model is written as JSON null, which the reader's null check turns
                // back into null.
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override AndroidDevicesWithCpuFallback ReadJson(JsonReader reader, Type typeToConvert, AndroidDevicesWithCpuFallback existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // JToken.Load reads the whole current value, a null token included, and the
                // deserializer maps that null token back to null.
                return DeserializeAndroidDevicesWithCpuFallback(JToken.Load(reader));
            }
        }

        /// <summary>
        /// By default System.Text.Json does not hand null values of a reference type to its
        /// converter, so Write and Read here only see an actual object.
        /// </summary>
        internal class AndroidDevicesWithCpuFallbackConverter : System.Text.Json.Serialization.JsonConverter<AndroidDevicesWithCpuFallback>
        {
            public override void Write(Utf8JsonWriter writer, AndroidDevicesWithCpuFallback model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override AndroidDevicesWithCpuFallback Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeAndroidDevicesWithCpuFallback(document.RootElement);
            }
        }
    }
}
