/*
 * Turns a JSON token into string content for an HTTP request.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace Welrito.Common;

public static class JTokenExtensions
{
  public static StringContent ToHttpContent(
    this JToken json,
    Formatting formatting = Formatting.None,
    Encoding? encoding = null,
    string mediaType = "application/json")
  {
    NotNullUtil.CheckNonNull<JToken>(json, nameof (json));
    // Serializes with no custom converters and without indentation by default, uses UTF-8 when no
    // encoding is given, and labels the content application/json unless overridden.
    return new StringContent(json.ToString(formatting, Array.Empty<JsonConverter>()), encoding ?? Encoding.UTF8, mediaType);
  }
}
