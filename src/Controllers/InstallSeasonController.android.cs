/*
 * Downloads an APK named by a URL into the app's external downloads folder and hands it to the
 * system package installer through a FileProvider content URI. The file name is the URL's last
 * path segment, and a file already at that path is reused instead of being downloaded again. The
 * reply reports success with the assembly version, or failure with the exception text. It only
 * tells whether the install screen was started, not whether the install finished.
 */
namespace GalneVel.Controllers;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using GalneVel.HTTPServerV2;
using NetCoreServer;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

internal static class InstallSeasonControllerV2
{
    public class InstallRequest
    {
        [JsonPropertyName("downloadURL")]
        public string downloadURL { get; set; }
    }

    public static void InstallNewSeason(HttpSession session, HttpRequest request)
    {
        InstallRequest req = JsonSerializer.Deserialize<InstallRequest>(request.Body);

        // Everything after the last '/' becomes the file name; for example, a URL ending in
        // /builds/game.apk gives game.apk.
        var split = req.downloadURL.Split('/');
        var fileName = split[split.Length - 1];

        // Environment here is Android.OS.Environment, so this is the Downloads subfolder of the
        // app's own external files directory.
        var downloadsDirectory = Application.Context.GetExternalFilesDir(Environment.DirectoryDownloads).AbsolutePath;

        var filePath = Path.Combine(downloadsDirectory, fileName);

        try
        {   
            // The cache check is by name only: any file already at this path is installed as it
            // is.
            if (!File.Exists(filePath))
            {
                using WebClient webClient = new WebClient();

                webClient.DownloadFile(new System.Uri(req.downloadURL), filePath);
            }

            Intent intent = new Intent("android.intent.action.VIEW");

            // The authority string must match a provider the app declares; otherwise GetUriForFile
            // throws and the catch branch sends the failure reply.
            Uri apkURI = FileProvider.GetUriForFile(
                     Application.Context,
                     "com.companyname.galnevel.provider", new Java.IO.File(filePath));
            intent.SetDataAndType(apkURI, "application/vnd.android.package-archive");
            // NewTask is needed because the activity is started from the application context, not
            // from an activity; the read grant lets the installer open the content URI.
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            Application.Context.StartActivity(intent);
        } catch (System.Exception e)
        {
            // Failures still use status 200, so callers must check stats. The message joins the
            // exception message, the ToString of its Data dictionary object, and the full
            // exception text with its stack trace.
            session.Response.Clear();
            session.Response.SetBegin(200, "HTTP/1.1");
            session.Response.SetHeader("Content-Type", "application/json");
            session.Response.SetHeader("Access-Control-Allow-Origin", "*");
            session.Response.SetHeader("Access-Control-Allow-Headers", "*");
            session.Response.SetBody(JsonSerializer.Serialize(new
            {
                stats = "failed",
                message = "Failed " + e.Message + e.Data?.ToString() + e?.ToString(),
            }, new JsonSerializerOptions()
            {
                WriteIndented = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            }));
            session.SendResponseAsync(session.Response);
            return;
        }
        // Reached only when StartActivity returned without throwing.
        session.Response.Clear();
        session.Response.SetBegin(200, "HTTP/1.1");
        session.Response.SetHeader("Content-Type", "application/json");
        session.Response.SetHeader("Access-Control-Allow-Origin", "*");
        session.Response.SetHeader("Access-Control-Allow-Headers", "*");
        session.Response.SetBody(JsonSerializer.Serialize(new
        {
            stats = "success",
            version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
        }, new JsonSerializerOptions()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        }));
        session.SendResponseAsync(session.Response);
    }
}
