// Stand-in for Slack's incoming webhook (the app's SlackWebhookUrl setting points here): it keeps
// every message it is sent in memory and prints it; GET returns what it has.
using System;
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

var builder = WebApplication.CreateBuilder(args);
var port = builder.Configuration.GetValue("Port", 5480);
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();
var messages = new ConcurrentQueue<JsonElement>();

app.MapPost("/slack/webhook", async (HttpRequest request) =>
{
    JsonElement message;
    try
    {
        message = await JsonSerializer.DeserializeAsync<JsonElement>(request.Body);
    }
    catch (JsonException)
    {
        return Results.BadRequest("invalid_payload");
    }

    if (message.ValueKind != JsonValueKind.Object || !message.TryGetProperty("text", out var text) || text.ValueKind != JsonValueKind.String)
    {
        return Results.BadRequest("no_text");
    }

    messages.Enqueue(message.Clone());
    Console.WriteLine($"slack: {text.GetString()}");
    return Results.Text("ok");
});

app.MapGet("/slack/webhook", () => Results.Json(messages.ToArray()));

app.Run();
