/*
 * Reads stored colors in either the MAUI Color JSON shape or a shape with extra fields, which
 * XamarinFormsColor models. ReadJson first tries a strict Color read. Only if that throws does it
 * rebuild the color from the extra-field shape.
 */
using System;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile.MobileStorage.XamarinFormsSupport;

public class XamarinFormsColor
{
    public bool IsDefault { get; set; }
    public float A { get; set; }
    public float R { get; set; }
    public float G { get; set; }
    public float B { get; set; }
    public float Hue { get; set; }
    public float Saturation { get; set; }
    public float Luminosity { get; set; }

    public Color ToMauiColor()
    {
        // Only the RGBA channels are carried over; Hue, Saturation, Luminosity and IsDefault are
        // read but ignored.
        return new Color(R, G, B, A);
    }
}

public class XamarinFormsSupportColorConverter : JsonConverter
{
    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var jt = JToken.Load(reader);

        try
        {
            // A fresh serializer with MissingMemberHandling.Error makes JSON with fields such as
            // Hue or IsDefault throw, which sends it to the fallback.
            return jt.ToObject<Color>(new JsonSerializer { MissingMemberHandling = MissingMemberHandling.Error });
        }
        catch (JsonSerializationException)
        {
            var xamarinFormsColor = jt.ToObject<XamarinFormsColor>(serializer);
            return xamarinFormsColor.ToMauiColor();
        }
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Color);
    }
}
