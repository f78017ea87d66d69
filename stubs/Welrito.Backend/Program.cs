// Stand-in for the Welrito app's server (the Taltatra API v3.0, which can't be had): a small ASP.NET Core server
// over https on this machine, its address and certificate from appsettings.json (Backend section). It answers
// /v3.0/{Operation} on any verb (Operations.cs), serves the content files (/files/...), a song's MusicXML by id
// (/tracks/{id}.musicxml), uploaded profile pictures (/pictures/...) and a few plain pages (/pages/{name}).
// Start it with the run script beside this file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Welrito.Backend;

var root = Content.FindRoot();
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = root });
var settings = builder.Configuration.GetSection("Backend").Get<Settings>() ?? new Settings();
var baseUri = new Uri(settings.Url);
var certificateFile = Path.Combine(root, settings.CertificateFile);
var keyFile = Path.Combine(root, settings.CertificateKeyFile);
if (!File.Exists(certificateFile) || !File.Exists(keyFile))
{
    Console.Error.WriteLine($"No certificate at {certificateFile} / {keyFile}: start the server with the run script beside the project, which makes one.");
    return 1;
}
var certificate = X509Certificate2.CreateFromPemFile(certificateFile, keyFile);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    if (IPAddress.TryParse(baseUri.Host, out var address))
    {
        kestrel.Listen(address, baseUri.Port, listen => listen.UseHttps(certificate));
    }
    else
    {
        kestrel.ListenLocalhost(baseUri.Port, listen => listen.UseHttps(certificate));
    }
});

var app = builder.Build();
var content = Content.Load(Path.Combine(root, "data"), settings.Url);
var store = new Store(settings, content);

app.MapGet("/", () => Results.Text("Welrito backend stand-in\n"));
app.Map("/v3.0/{operation}", (HttpContext http, string operation) => Api.HandleAsync(http, operation, store));
app.MapGet("/files/{**path}", (string path) =>
{
    if (path.StartsWith("audio/", StringComparison.Ordinal) && path.EndsWith(".wav", StringComparison.Ordinal))
    {
        var name = Path.GetFileNameWithoutExtension(path);
        var dash = name.LastIndexOf('-');
        var wav = dash > 0 && Guid.TryParse(name.Substring(0, dash), out var trackId) ? content.Audio(trackId, name.Substring(dash + 1)) : null;
        return wav == null ? Results.NotFound() : Results.Bytes(wav, "audio/wav");
    }
    var file = content.FindFile(path);
    return file == null ? Results.NotFound() : Results.File(file, Api.ContentType(file));
});
app.MapGet("/tracks/{id}.musicxml", (Guid id) =>
    content.Tracks.TryGetValue(id, out var track) ? Results.Text(content.MusicXml(track), "application/vnd.recordare.musicxml+xml") : Results.NotFound());
app.MapPut("/pictures/{owner}/{file}", async (HttpContext http, string owner, string file) =>
{
    var key = $"{owner}/{file}";
    lock (store)
    {
        if (!store.PictureSlots.ContainsKey(key) || http.Request.Query["sig"] != store.Sign("picture:" + key))
        {
            return Results.StatusCode(403);
        }
    }
    using var buffer = new MemoryStream();
    await http.Request.Body.CopyToAsync(buffer);
    if (buffer.Length == 0 || buffer.Length > settings.MaxPictureBytes)
    {
        return Results.StatusCode(buffer.Length == 0 ? 400 : 413);
    }
    lock (store)
    {
        store.Pictures[key] = (buffer.ToArray(), http.Request.ContentType ?? "image/jpeg");
    }
    return Results.StatusCode(201);
});
app.MapGet("/pictures/{owner}/{file}", (string owner, string file) =>
{
    lock (store)
    {
        return store.Pictures.TryGetValue($"{owner}/{file}", out var picture) ? Results.Bytes(picture.Bytes, picture.ContentType) : Results.NotFound();
    }
});
app.MapGet("/pages/{name}", (string name) =>
    Results.Content($"<!DOCTYPE html><html><body><h1>Welrito</h1><p>{WebUtility.HtmlEncode(name)}</p></body></html>", "text/html"));

Console.WriteLine($"Welrito backend stand-in listening on {settings.Url}");
app.Run();
return 0;

namespace Welrito.Backend
{
    /// <summary>One operation call: the request, the signed-in user (if any) and the parsed JSON body.</summary>
    public sealed class Call
    {
        public HttpContext Http;
        public Store S;
        public UserRec User;
        public JsonElement Body;

        public Content C => S.Content;
        public UserRec Me => User ?? throw new ApiException(401, "not signed in");
        public string Header(string name) => Http.Request.Headers.TryGetValue(name, out var v) && !string.IsNullOrEmpty(v) ? v.ToString() : null;
        public string Q(string name) => Http.Request.Query.TryGetValue(name, out var v) ? v.ToString() : null;
        public string ReqQ(string name) => Q(name) ?? throw new ApiException(400, $"{name} is missing");

        public Guid QGuid(string name) => Guid.TryParse(ReqQ(name), out var id) ? id : throw new ApiException(400, $"{name} is not a Guid");
        public Guid? OptQGuid(string name) => Q(name) == null ? null : QGuid(name);
        public int? QInt(string name) => Q(name) == null ? null : int.TryParse(Q(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : throw new ApiException(400, $"{name} is not a number");
        public bool? QBool(string name) => Q(name) == null ? null : bool.TryParse(Q(name), out var b) ? b : throw new ApiException(400, $"{name} is not true or false");

        /// <summary>The language content is named in: the call's own parameter, the app's iso639Code header, or the user's.</summary>
        public string Language => (Q("iso639Key") ?? Q("iso639KeyLanguageCode") ?? Header("iso639Code") ?? User?.Iso639)?.ToLowerInvariant();
        /// <summary>The app's current instrument group (header instrumentGroupInternalName); null means all.</summary>
        public string Group => Header("instrumentGroupInternalName");
        public string Platform => Header("taltatra-platform")?.ToLowerInvariant();
    }

    public static class Api
    {
        public const string VersionHeader = "taltatra-version", DownloadUrlHeader = "taltatra-appdownloadurl";

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new RoundTripDateConverter() },
        };

        /// <summary>Runs one operation and writes its answer: 200 with JSON, 204, or an error status with { "error": ... }.</summary>
        public static async Task HandleAsync(HttpContext http, string operation, Store store)
        {
            var (status, body) = await RunAsync(http, operation, store);
            Console.WriteLine($"{http.Request.Method} /v3.0/{operation} -> {status}");
            http.Response.StatusCode = status;
            if (body != null)
            {
                http.Response.ContentType = "application/json; charset=utf-8";
                await JsonSerializer.SerializeAsync(http.Response.Body, body, body.GetType(), Json);
            }
        }

        private static async Task<(int, object)> RunAsync(HttpContext http, string operation, Store store)
        {
            if (!Operations.All.TryGetValue(operation, out var op))
            {
                return (404, new { error = $"unknown operation {operation}" });
            }
            var call = new Call { Http = http, S = store };
            try
            {
                using var buffer = new MemoryStream();
                await http.Request.Body.CopyToAsync(buffer);
                if (buffer.Length > 0)
                {
                    try
                    {
                        call.Body = JsonDocument.Parse(buffer.ToArray()).RootElement;
                    }
                    catch (JsonException)
                    {
                        throw new ApiException(400, "the body is not JSON");
                    }
                }
                var version = ParseVersion(call.Header(VersionHeader));
                if (version != null && version < ParseVersion(store.Settings.MinimumAppVersion) && !string.Equals(operation, "CheckAppVersion", StringComparison.OrdinalIgnoreCase))
                {
                    http.Response.Headers[DownloadUrlHeader] = store.Content.Url(store.Settings.AppDownloadPath);
                    throw new ApiException(426, "this app version is no longer supported");
                }
                lock (store)
                {
                    var authorization = call.Header("Authorization");
                    var token = authorization != null && authorization.StartsWith("Bearer", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(6).Trim() : "";
                    string problem = "no token";
                    call.User = token.Length == 0 ? null : store.ReadJwt(token, false, out problem);
                    if (call.User == null && !op.Public)
                    {
                        throw new ApiException(401, $"not signed in: {problem}");
                    }
                    if (call.User != null)
                    {
                        call.User.LastActivity = Store.Now;
                    }
                    var result = op.Run(call);
                    return result == null ? (204, null) : (200, result);
                }
            }
            catch (ApiException e)
            {
                return (e.Status, new { error = e.Message });
            }
        }

        public static Version ParseVersion(string text)
        {
            var parts = (text ?? "").Split('.').Select(p => new string(p.TakeWhile(char.IsDigit).ToArray())).TakeWhile(p => p.Length > 0).Take(4).Select(int.Parse).ToList();
            while (parts.Count > 0 && parts.Count < 2)
            {
                parts.Add(0);
            }
            return parts.Count == 0 ? null : new Version(string.Join(".", parts));
        }

        public static string ContentType(string file) => Path.GetExtension(file).ToLowerInvariant() switch
        {
            ".musicxml" => "application/vnd.recordare.musicxml+xml", ".png" => "image/png", ".jpg" => "image/jpeg", ".m3u8" => "application/vnd.apple.mpegurl",
            ".json" => "application/json", _ => "application/octet-stream",
        };

        /// <summary>A JSON object whose property names are chosen at run time; null values are left out.</summary>
        public static Dictionary<string, object> Obj(params (string Key, object Value)[] pairs) =>
            pairs.Where(p => p.Value != null).ToDictionary(p => p.Key, p => p.Value);

        private static JsonElement? Prop(JsonElement body, string name) =>
            body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out var v) && v.ValueKind != JsonValueKind.Null ? v : null;

        private static T Read<T>(JsonElement body, string name, Func<JsonElement, T> read)
        {
            try
            {
                return read(Prop(body, name) ?? throw new ApiException(400, $"{name} is missing from the body"));
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException)
            {
                throw new ApiException(400, $"{name} in the body has the wrong type");
            }
        }

        public static string OptString(JsonElement body, string name) => Prop(body, name) == null ? null : Read(body, name, v => v.GetString());
        public static string ReqString(JsonElement body, string name) => Read(body, name, v => v.GetString());
        public static Guid ReqGuid(JsonElement body, string name) => Read(body, name, v => v.GetGuid());
        public static Guid? OptGuid(JsonElement body, string name) => Prop(body, name) == null ? null : ReqGuid(body, name);
        public static int ReqInt(JsonElement body, string name) => Read(body, name, v => v.GetInt32());
        public static bool ReqBool(JsonElement body, string name) => Read(body, name, v => v.GetBoolean());
        public static bool? OptBool(JsonElement body, string name) => Prop(body, name) == null ? null : ReqBool(body, name);
        public static double ReqDouble(JsonElement body, string name) => Read(body, name, v => v.GetDouble());
        public static double? OptDouble(JsonElement body, string name) => Prop(body, name) == null ? null : ReqDouble(body, name);
        public static DateTimeOffset ReqDate(JsonElement body, string name) => Read(body, name, v => DateTimeOffset.Parse(v.GetString(), CultureInfo.InvariantCulture));
        public static DateTimeOffset? OptDate(JsonElement body, string name) => Prop(body, name) == null ? null : ReqDate(body, name);

        public static List<Guid> GuidList(JsonElement body) => body.ValueKind == JsonValueKind.Array && body.EnumerateArray().All(e => e.ValueKind == JsonValueKind.String && e.TryGetGuid(out _))
            ? body.EnumerateArray().Select(e => e.GetGuid()).ToList()
            : throw new ApiException(400, "the body is not a JSON array of ids");

        public static List<string> StringList(JsonElement body) => body.ValueKind == JsonValueKind.Array && body.EnumerateArray().All(e => e.ValueKind == JsonValueKind.String)
            ? body.EnumerateArray().Select(e => e.GetString()).ToList()
            : throw new ApiException(400, "the body is not a JSON array of strings");
    }

    /// <summary>Dates as the models read them: ISO 8601 round-trip ("O").</summary>
    public sealed class RoundTripDateConverter : JsonConverter<DateTimeOffset>
    {
        public override DateTimeOffset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            DateTimeOffset.Parse(reader.GetString(), CultureInfo.InvariantCulture);

        public override void Write(Utf8JsonWriter writer, DateTimeOffset value, JsonSerializerOptions options) =>
            writer.WriteStringValue(value.ToString("O", CultureInfo.InvariantCulture));
    }
}
