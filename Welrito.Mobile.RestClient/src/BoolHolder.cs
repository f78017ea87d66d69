/*
 * Wraps one bool and builds it from either a JToken or a JsonElement by scanning the object for a
 * "value" property.
 */
using System.Text.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class BoolHolder
    {
        public BoolHolder(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }

        /// <summary>
        /// A missing "value" property leaves the default false, so {} and {"value":false} give
        /// equal results. If the name is repeated, the last occurrence wins.
        /// </summary>
        internal static BoolHolder DeserializeBoolHolder(JToken element)
        {
            bool value = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("value"))
                {
                    value = property.Item2.GetBoolean();
                    continue;
                }
            }
            return new BoolHolder(value);
        }

        internal static BoolHolder DeserializeBoolHolder(JsonElement element)
        {
            bool value = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("value"))
                {
                    // GetBoolean throws InvalidOperationException for anything other than true or
                    // false, including null.
                    value = property.Value.GetBoolean();
                    continue;
                }
            }
            return new BoolHolder(value);
        }
    }
}
