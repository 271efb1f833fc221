/*
 * Tests the install-apk endpoint in two ways. First, a file fetched from a local server is kept
 * under the app's external Download folder and opened twice as a package-archive VIEW intent.
 * Second, a request sent from another origin is refused.
 */
namespace GalneVel.Tests;

using System.Net;

[Collection("app")]
public class InstallApkTests
{
    [Fact]
    public async Task AnApkIsDownloadedOnceAndOpenedInThePackageInstaller()
    {
        byte[] apk = [0x50, 0x4B, 0x03, 0x04, 0x14, 0x00];
        // A file server on this machine that serves the APK once and stops: a second download would fail.
        var files = new HttpListener();
        files.Prefixes.Add("http://127.0.0.1:60105/");
        files.Start();
        var served = Task.Run(async () =>
        {
            var context = await files.GetContextAsync();
            context.Response.OutputStream.Write(apk);
            context.Response.Close();
            files.Stop();
        });
        var request = new { downloadURL = "http://127.0.0.1:60105/seasons/Game-28.10.apk" };

        var answer = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/install-apk", request);
        await served;
        // This call must succeed after the listener has stopped, so it depends on the file kept by
        // the first call.
        var again = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/install-apk", request);

        Assert.Equal("success", (string)answer["stats"]);
        Assert.Equal("success", (string)again["stats"]);
        const string kept = "sdcard/Android/data/com.companyname.galnevel/files/Download/Game-28.10.apk";
        Assert.Equal(apk, File.ReadAllBytes(Path.Combine(LauncherApp.Device, kept)));
        // The expected line follows the stub's StartActivity format: action, then a FileProvider
        // URI relative to the device folder, then the MIME type, then the flags enum's
        // comma-separated ToString. Matching it twice at the end checks that both calls opened the
        // installer.
        string opened = $"android.intent.action.VIEW content://com.companyname.galnevel.provider/{kept} application/vnd.android.package-archive GrantReadUriPermission, ClearTask, NewTask\n";
        Assert.EndsWith(opened + opened, File.ReadAllText(Path.Combine(LauncherApp.Device, "started-activities.log")));
    }

    [Fact]
    public async Task AnotherWebPageIsRefused()
    {
        var request = new { downloadURL = "http://127.0.0.1:60105/seasons/Other.apk" };

        // Send returns the raw response, so the status code can be checked. The Origin is not the
        // launcher page's default.
        var response = await LauncherApp.Send(HttpMethod.Post, "/ezfnlauncher/install-apk", request, "https://other-page.example");

        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
    }
}
