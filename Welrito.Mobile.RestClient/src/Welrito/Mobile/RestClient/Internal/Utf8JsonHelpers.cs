// Stands in for the shared System.Text.Json helpers that AutoRest compiles into generated clients
// (IUtf8JsonSerializable, Utf8JsonWriterExtensions, JsonElementExtensions, Utf8JsonRequestContent,
// ForwardsClientCallsAttribute; Azure.Core keeps its own copies internal). Written from the calls
// the 013 models and TaltatraRestClient make.

#nullable disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Azure.Core
{
    /// <summary> A model that writes itself as JSON. </summary>
    internal interface IUtf8JsonSerializable
    {
        void Write(Utf8JsonWriter writer);
    }

    /// <summary> Marks a client method that only forwards to another client call. </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ForwardsClientCallsAttribute : Attribute
    {
    }

    internal static class Utf8JsonWriterExtensions
    {
        /// <summary>
        /// The format string is applied with the invariant culture, so the result does not depend
        /// on the device's locale.
        /// </summary>
        public static void WriteStringValue(this Utf8JsonWriter writer, DateTimeOffset value, string format)
        {
            writer.WriteStringValue(value.ToString(format, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds null handling around Utf8JsonWriter's own base64 writer: a null array is written as
        /// JSON null. The format argument is ignored.
        /// </summary>
        public static void WriteBase64StringValue(this Utf8JsonWriter writer, byte[] value, string format)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteBase64StringValue(value);
        }

        /// <summary>
        /// Same case order as the Newtonsoft version. The string case must precede IEnumerable
        /// because string is enumerable, and IDictionary must precede IEnumerable so dictionaries
        /// become objects rather than arrays of entries.
        /// </summary>
        public static void WriteObjectValue(this Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNullValue();
                    break;
                case IUtf8JsonSerializable serializable:
                    serializable.Write(writer);
                    break;
                case string s:
                    writer.WriteStringValue(s);
                    break;
                case bool b:
                    writer.WriteBooleanValue(b);
                    break;
                case int i:
                    writer.WriteNumberValue(i);
                    break;
                case long l:
                    writer.WriteNumberValue(l);
                    break;
                case float f:
                    writer.WriteNumberValue(f);
                    break;
                case double d:
                    writer.WriteNumberValue(d);
                    break;
                case Guid g:
                    writer.WriteStringValue(g);
                    break;
                case DateTimeOffset dto:
                    writer.WriteStringValue(dto, "O");
                    break;
                case byte[] bytes:
                    // Calls Utf8JsonWriter's built-in overload directly, because null was already
                    // handled by the first case.
                    writer.WriteBase64StringValue(bytes);
                    break;
                case IDictionary dictionary:
                    writer.WriteStartObject();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        writer.WritePropertyName(entry.Key.ToString());
                        writer.WriteObjectValue(entry.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable enumerable:
                    writer.WriteStartArray();
                    foreach (var item in enumerable)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                    break;
                // Types with no case, decimal for example, throw with their runtime type in the
                // message.
                default:
                    throw new NotSupportedException("Not supported type " + value.GetType());
            }
        }
    }

    internal static class JsonElementExtensions
    {
        public static DateTimeOffset GetDateTimeOffset(in this JsonElement element, string format)
        {
            // The format argument is ignored. GetString throws InvalidOperationException for a
            // non-string element, and a JSON null gives a null string that Parse rejects with
            // ArgumentNullException.
            return DateTimeOffset.Parse(element.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public static byte[] GetBytesFromBase64(in this JsonElement element, string format)
        {
            // A JSON null maps to a null array. Any other non-string kind makes GetBytesFromBase64
            // throw.
            return element.ValueKind == JsonValueKind.Null ? null : element.GetBytesFromBase64();
        }
    }

    /// <summary> A request body written with a <see cref="Utf8JsonWriter"/>. </summary>
    internal class Utf8JsonRequestContent : RequestContent
    {
        private readonly MemoryStream _stream;
        private readonly RequestContent _content;

        /// <summary>
        /// The writer and the RequestContent share one MemoryStream, so bytes reach the content
        /// only once the writer has flushed them.
        /// </summary>
        public Utf8JsonRequestContent()
        {
            _stream = new MemoryStream();
            _content = Create(_stream);
            JsonWriter = new Utf8JsonWriter(_stream);
        }

        public Utf8JsonWriter JsonWriter { get; }

        public override async Task WriteToAsync(Stream stream, CancellationToken cancellationToken = default)
        {
            // The flush must come before the copy. Otherwise output still buffered in the writer
            // would be missing from the request body.
            await JsonWriter.FlushAsync(cancellationToken).ConfigureAwait(false);
            await _content.WriteToAsync(stream, cancellationToken).ConfigureAwait(false);
        }

        public override void WriteTo(Stream stream, CancellationToken cancellationToken = default)
        {
            JsonWriter.Flush();
            _content.WriteTo(stream, cancellationToken);
        }

        public override bool TryComputeLength(out long length)
        {
            // The sum counts bytes both flushed and still buffered. For example, 10 committed plus
            // 5 pending reports a length of 15. The method always returns true.
            length = JsonWriter.BytesCommitted + JsonWriter.BytesPending;
            return true;
        }

        /// <summary>
        /// The writer is disposed before the content and the stream it writes into.
        /// </summary>
        public override void Dispose()
        {
            JsonWriter.Dispose();
            _content.Dispose();
            _stream.Dispose();
        }
    }
}
