// Stand-in for the licence server that the remote engine daemon (006 SendLicenseInfoAction) posts network licence
// information to. It always refuses: every POST is answered with {"succeeded":false,"detail":...}, which the daemon
// records as a failed send. Each request is written to the standard output as one line.
// Start: dotnet LicenseServer.dll [--urls http://127.0.0.1:17180]
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]) && string.IsNullOrEmpty(builder.Configuration["ASPNETCORE_URLS"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:17180");
}
builder.Logging.ClearProviders();

var app = builder.Build();

app.MapPost("/{**path}", async (HttpRequest request) =>
{
    using var reader = new StreamReader(request.Body);
    var body = await reader.ReadToEndAsync().ConfigureAwait(false);

    // The licence type and ids the daemon sent, so a reader of the output can see what was refused.
    string type = string.Empty;
    string ids = string.Empty;
    try
    {
        using var json = JsonDocument.Parse(body);
        if (json.RootElement.TryGetProperty("type", out var typeElement))
        {
            type = typeElement.GetString() ?? string.Empty;
        }
        if (json.RootElement.TryGetProperty("payload", out var payload) && payload.TryGetProperty("licenseIds", out var licenseIds))
        {
            ids = string.Join(",", licenseIds.EnumerateArray().Select(x => x.GetString()));
        }
    }
    catch (JsonException)
    {
    }

    Console.WriteLine($"REFUSED {request.Path} type={type} licenseIds={ids}");
    return Results.Json(new { succeeded = false, detail = "The licence server refuses the licence." });
});

Console.WriteLine("License server stand-in started; it refuses every licence.");
app.Run();
