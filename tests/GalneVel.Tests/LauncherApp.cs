namespace GalneVel.Tests;

using Android.Runtime;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Starts the app once, as the example does, on a fresh stand-in device, and calls its API.
/// </summary>
public sealed class LauncherApp
{
    public static readonly string Device = Directory.CreateTempSubdirectory("android-device").FullName;

    // A version kept before the start, in the files dir's Versions.json.
    public const string KeptVersions = """[{"path":"/games/27.11","buildVersion":"++Fortnite+Release-27.11-CL-29739262"}]""";

    public MainActivity Activity { get; } = new();

    public LauncherApp()
    {
        Environment.SetEnvironmentVariable("ANDROID_DEVICE_DIR", Device);
        Environment.SetEnvironmentVariable("ACCOUNT_SERVICE_URL", "http://127.0.0.1:60104");
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Device, "data", "files")).FullName, "Versions.json"), KeptVersions);
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        Activity.OnCreate();
    }

    // Calls the API as the launcher page does, or as the page of another origin.
    public static async Task<HttpResponseMessage> Send(HttpMethod method, string path, object body, string origin = "https://launcher-site.example")
    {
        using var client = new HttpClient();
        var request = new HttpRequestMessage(method, "http://127.0.0.1:60101" + path)
        {
            Content = body == null ? null : JsonContent.Create(body),
            Headers = { { "Origin", origin } },
        };
        return await client.SendAsync(request);
    }

    public static async Task<JsonNode> Call(HttpMethod method, string path, object body = null) =>
        JsonNode.Parse(await (await Send(method, path, body)).Content.ReadAsStringAsync());
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<LauncherApp>
{
}
