// Stand-in for the hotel wholesaler's content and booking API, for local runs and tests only.
// It checks the Api-key and X-Signature headers the API sends, and computes its answers from
// data.json and the query or body it is given.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.ResponseCompression;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddResponseCompression(options => options.Providers.Add<GzipCompressionProvider>());
var app = builder.Build();
app.UseResponseCompression();

string key = app.Configuration["ApiKey"], secret = app.Configuration["Secret"];
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

// The signature is the SHA-256 hex of key + secret + the Unix second; a few minutes' drift pass.
app.Use(async (context, next) =>
{
    long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    string signature = context.Request.Headers["X-Signature"];
    if (context.Request.Headers["Api-key"] != key
        || !Enumerable.Range(-300, 601).Any(drift => Stand.Hash(key + secret + (now + drift)) == signature))
    {
        context.Response.StatusCode = 401;
        await context.Response.WriteAsJsonAsync(new { error = "Api-key or X-Signature refused" });
        return;
    }
    await next();
});

app.MapGet("/status", () => Results.Json(new JsonObject { ["auditData"] = Stand.Audit(), ["status"] = "OK" }));
app.MapGet("/content/hotels", (HttpRequest request) =>
    Stand.Page(request, "hotels", Stand.Filter(data["hotels"], request, ("codes", "code"), ("destinationCode", "destinationCode"), ("countryCode", "countryCode"))));
app.MapGet("/content/hotels/details", (HttpRequest request) =>
    Stand.Page(request, "hotels", Stand.Filter(data["hotels"], request, ("hotelCodes", "code"))));
app.MapGet("/content/locations/countries", (HttpRequest request) =>
    Stand.Page(request, "countries", Stand.Filter(data["countries"], request, ("codes", "code"))));
app.MapGet("/content/locations/destinations", (HttpRequest request) =>
    Stand.Page(request, "destinations", Stand.Filter(data["destinations"], request, ("codes", "code"), ("countryCodes", "countryCode"))));
app.MapGet("/content/types/{type}", (string type, HttpRequest request) =>
    data["types"][type] is JsonArray list ? Stand.Page(request, type, Stand.Filter(list, request, ("codes", "code"))) : Results.NotFound());
app.MapBookings(data);

app.Run();

static class Stand
{
    public static string Hash(string text) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));

    public static JsonObject Audit() => new JsonObject { ["processTime"] = "1", ["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff"), ["environment"] = "[stand-in]" };

    // Whether the value is one of the comma-separated values of a query key; an empty value means the key was not given.
    public static bool In(HttpRequest request, string name, JsonNode value) =>
        string.Join(",", request.Query[name].ToArray()).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) is var wanted
        && (wanted.Length == 0 || wanted.Contains(value?.ToString() ?? "", StringComparer.OrdinalIgnoreCase));

    // Keeps the items whose field is one of the values given under each query key.
    public static List<JsonNode> Filter(JsonNode list, HttpRequest request, params (string query, string field)[] filters) =>
        list.AsArray().Where(item => filters.All(f => In(request, f.query, item[f.field]))).ToList();

    // from/to are 1-based and inclusive; 0 or nothing gives the first page of up to 100.
    public static IResult Page(HttpRequest request, string name, List<JsonNode> items)
    {
        int from = int.TryParse(request.Query["from"], out var f) && f > 0 ? f : 1;
        int to = int.TryParse(request.Query["to"], out var t) && t >= from ? t : from + 99;
        var page = items.Skip(from - 1).Take(to - from + 1).Select(item => item.DeepClone()).ToArray();
        return Results.Json(new JsonObject
        {
            ["from"] = from, ["to"] = Math.Min(to, from - 1 + page.Length), ["total"] = items.Count, ["auditData"] = Audit(), [name] = new JsonArray(page)
        });
    }
}
