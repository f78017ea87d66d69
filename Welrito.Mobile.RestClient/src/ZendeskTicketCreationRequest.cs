/*
 * Converts a support-ticket request to and from JSON for both Newtonsoft.Json and
 * System.Text.Json. The two class attributes point each library at a nested converter, and that
 * converter calls the matching Write method or DeserializeZendeskTicketCreationRequest overload.
 * Both writers emit the same property names in the same order: kind and email every time, the
 * other fields only when set. Both readers accept properties in any order, ignore unknown names,
 * and rebuild the object through the constructor. A change to one library's path therefore needs
 * the same change in the other to keep the two JSON forms identical.
 */
using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// A support ticket: its kind (0 = lesson booking, 1 = contact teacher), the sender's e-mail, and
    /// the fields of that kind (name, phone, type of person and country for a booking; problem
    /// category, subject and message for a teacher contact).
    /// </summary>
    [JsonConverter(typeof(ZendeskTicketCreationRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ZendeskTicketCreationRequestConverter))]
    public class ZendeskTicketCreationRequest : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="ZendeskTicketCreationRequest"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="email"/> is null. </exception>
        public ZendeskTicketCreationRequest(int kind, string email)
        {
            // Email is the only required text field, and both deserializers go through this
            // constructor, so a JSON object without an email throws here.
            if (email == null)
            {
                throw new ArgumentNullException(nameof(email));
            }

            Kind = kind;
            Email = email;
        }

        public int Kind { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string TypeOfPerson { get; set; }
        public string Country { get; set; }
        public string ProblemCategory { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Newtonsoft.Json path, called by the nested Newtonsoft converter; its output must match
        /// the IUtf8JsonSerializable writer below.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("kind");
            // Kind is always written, even when it is 0, so the receiver can always tell the two
            // ticket kinds apart.
            writer.WriteNumberValue(Kind);
            writer.WritePropertyName("email");
            writer.WriteStringValue(Email);
            // Each optional field is left out of the JSON entirely when Optional.IsDefined says it
            // is unset, rather than being written as null.
            if (Optional.IsDefined(Name))
            {
                writer.WritePropertyName("name");
                writer.WriteStringValue(Name);
            }
            if (Optional.IsDefined(Phone))
            {
                writer.WritePropertyName("phone");
                writer.WriteStringValue(Phone);
            }
            if (Optional.IsDefined(TypeOfPerson))
            {
                writer.WritePropertyName("typeOfPerson");
                writer.WriteStringValue(TypeOfPerson);
            }
            if (Optional.IsDefined(Country))
            {
                writer.WritePropertyName("country");
                writer.WriteStringValue(Country);
            }
            if (Optional.IsDefined(ProblemCategory))
            {
                writer.WritePropertyName("problemCategory");
                writer.WriteStringValue(ProblemCategory);
            }
            if (Optional.IsDefined(Subject))
            {
                writer.WritePropertyName("subject");
                writer.WriteStringValue(Subject);
            }
            if (Optional.IsDefined(Message))
            {
                writer.WritePropertyName("message");
                writer.WriteStringValue(Message);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft.Json path, fed by the converter's ReadJson with a fully loaded JObject.
        /// </summary>
        internal static ZendeskTicketCreationRequest DeserializeZendeskTicketCreationRequest(JToken element)
        {
            // Fields absent from the JSON keep these defaults; a missing kind becomes 0, which is
            // the lesson-booking kind.
            int kind = default;
            string email = default;
            string name = default;
            string phone = default;
            string typeOfPerson = default;
            string country = default;
            string problemCategory = default;
            string subject = default;
            string message = default;
            // A name that matches none of the checks is skipped, and a name that appears twice
            // keeps its last value.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("kind"))
                {
                    kind = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    email = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    name = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("phone"))
                {
                    phone = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("typeOfPerson"))
                {
                    typeOfPerson = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("country"))
                {
                    country = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("problemCategory"))
                {
                    problemCategory = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("subject"))
                {
                    subject = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("message"))
                {
                    message = property.Item2.GetString();
                    continue;
                }
            }
            // The optional fields are set after construction, so only a null email can make this
            // call fail.
            return new ZendeskTicketCreationRequest(kind, email) { Name = name, Phone = phone, TypeOfPerson = typeOfPerson, Country = country, ProblemCategory = problemCategory, Subject = subject, Message = message };
        }

        /// <summary>
        /// System.Text.Json path, implemented explicitly so it is only reachable through the
        /// interface, for example by the converter's WriteObjectValue call.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("kind");
            writer.WriteNumberValue(Kind);
            writer.WritePropertyName("email");
            writer.WriteStringValue(Email);
            if (Optional.IsDefined(Name))
            {
                writer.WritePropertyName("name");
                writer.WriteStringValue(Name);
            }
            if (Optional.IsDefined(Phone))
            {
                writer.WritePropertyName("phone");
                writer.WriteStringValue(Phone);
            }
            if (Optional.IsDefined(TypeOfPerson))
            {
                writer.WritePropertyName("typeOfPerson");
                writer.WriteStringValue(TypeOfPerson);
            }
            if (Optional.IsDefined(Country))
            {
                writer.WritePropertyName("country");
                writer.WriteStringValue(Country);
            }
            if (Optional.IsDefined(ProblemCategory))
            {
                writer.WritePropertyName("problemCategory");
                writer.WriteStringValue(ProblemCategory);
            }
            if (Optional.IsDefined(Subject))
            {
                writer.WritePropertyName("subject");
                writer.WriteStringValue(Subject);
            }
            if (Optional.IsDefined(Message))
            {
                writer.WritePropertyName("message");
                writer.WriteStringValue(Message);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json path, used by the converter's Read on a parsed JsonDocument root.
        /// </summary>
        internal static ZendeskTicketCreationRequest DeserializeZendeskTicketCreationRequest(JsonElement element)
        {
            int kind = default;
            string email = default;
            string name = default;
            string phone = default;
            string typeOfPerson = default;
            string country = default;
            string problemCategory = default;
            string subject = default;
            string message = default;
            // EnumerateObject throws InvalidOperationException if the element is not a JSON
            // object, such as an array or a bare string.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("kind"))
                {
                    // GetInt32 throws if the value is not a number or does not fit in Int32, for
                    // example 3000000000 or 1.5.
                    kind = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    // GetString returns null for a JSON null and throws for a non-string value, so
                    // "email": null ends in the constructor's ArgumentNullException.
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    name = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("phone"))
                {
                    phone = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("typeOfPerson"))
                {
                    typeOfPerson = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("country"))
                {
                    country = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("problemCategory"))
                {
                    problemCategory = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("subject"))
                {
                    subject = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("message"))
                {
                    message = property.Value.GetString();
                    continue;
                }
            }
            return new ZendeskTicketCreationRequest(kind, email) { Name = name, Phone = phone, TypeOfPerson = typeOfPerson, Country = country, ProblemCategory = problemCategory, Subject = subject, Message = message };
        }

        /// <summary>
        /// Newtonsoft.Json converter named by the class attribute; it maps JSON null to a null
        /// model and delegates everything else to the model's own methods.
        /// </summary>
        internal class ZendeskTicketCreationRequestNewtonsoftConverter : JsonConverter<ZendeskTicketCreationRequest>
        {
            public override void WriteJson(JsonWriter writer, ZendeskTicketCreationRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    // A null model is written as a JSON null instead of being dereferenced.
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override ZendeskTicketCreationRequest ReadJson(JsonReader reader, Type typeToConvert, ZendeskTicketCreationRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token becomes a null model without loading anything.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load consumes the whole object from the reader, so the reader is left
                // after its closing brace.
                return DeserializeZendeskTicketCreationRequest(JObject.Load(reader));
            }
        }

        /// <summary>
        /// System.Text.Json converter named by the class attribute.
        /// </summary>
        internal class ZendeskTicketCreationRequestConverter : System.Text.Json.Serialization.JsonConverter<ZendeskTicketCreationRequest>
        {
            public override void Write(Utf8JsonWriter writer, ZendeskTicketCreationRequest model, JsonSerializerOptions options)
            {
                // Writing is left to the WriteObjectValue extension rather than calling the
                // model's Write directly.
                writer.WriteObjectValue(model);
            }

            public override ZendeskTicketCreationRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one complete JSON value and advances the reader past
                // it. The document is disposed after this method, which is harmless because only
                // ints and newly created strings are taken from it.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeZendeskTicketCreationRequest(document.RootElement);
            }
        }
    }
}
