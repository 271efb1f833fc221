/*
 * Exposes the version list held in Settings.versions. GetVersions returns it as it is.
 * TryToAddNewVersion reads a build string from the file at the posted path using VersionHelper,
 * records it through Settings, and returns the updated list. DownloadVersion also answers with
 * that same list.
 */
namespace GalneVel.Controllers;

using GalneVel.Errors;
using GalneVel.Helper;
using GalneVel.HTTPServerV2;
using NetCoreServer;
using System.Text.Json;
using System.Text.Json.Serialization;

public class AddVersionRequest
{
    [JsonPropertyName("path")]
    public string Path { get; set; }
}


internal static class VersionControllerV2
{
    public static void GetVersions(HttpSession session)
    {
        session.Response.Clear();
        session.Response.SetBegin(200, "HTTP/1.1");
        session.Response.SetHeader("Content-Type", "application/json");
        session.Response.SetHeader("Access-Control-Allow-Origin", "*");
        session.Response.SetHeader("Access-Control-Allow-Headers", "*");
        // The list is serialized directly, and WriteIndented plus WhenWritingNull drop null fields
        // from the entries.
        session.Response.SetBody(JsonSerializer.Serialize(Settings.versions, new JsonSerializerOptions()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        }));
        session.SendResponseAsync(session.Response);

        return;
    }

    public static void TryToAddNewVersion(HttpSession session, HttpRequest request)
    {
        AddVersionRequest req = JsonSerializer.Deserialize<AddVersionRequest>(request.Body);
        // VersionHelper reads the whole file, so a missing path throws before any reply is sent. A
        // file with no build string is passed on with an empty version string.
        Settings.WINDOWS_AddFortniteVersion(req.Path, VersionHelper.GetBuildVersion(req.Path));

        session.Response.Clear();
        session.Response.SetBegin(200, "HTTP/1.1");
        session.Response.SetHeader("Content-Type", "application/json");
        session.Response.SetHeader("Access-Control-Allow-Origin", "*");
        session.Response.SetHeader("Access-Control-Allow-Headers", "*");
        // The list is serialized after the add, so the reply already includes the new entry if
        // Settings stored it.
        session.Response.SetBody(JsonSerializer.Serialize(Settings.versions, new JsonSerializerOptions()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        }));
        session.SendResponseAsync(session.Response);
    }

    public static void DownloadVersion(HttpSession session, HttpRequest request)
    {
        LaunchRequest req = JsonSerializer.Deserialize<LaunchRequest>(request.Body);

        session.Response.Clear();
        session.Response.SetBegin(200, "HTTP/1.1");
        session.Response.SetHeader("Content-Type", "application/json");
        session.Response.SetHeader("Access-Control-Allow-Origin", "*");
        session.Response.SetHeader("Access-Control-Allow-Headers", "*");
        session.Response.SetBody(JsonSerializer.Serialize(Settings.versions, new JsonSerializerOptions()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        }));
        session.SendResponseAsync(session.Response);
    }
}
