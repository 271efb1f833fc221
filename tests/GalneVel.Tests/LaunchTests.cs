namespace GalneVel.Tests;

using System.Text.Json.Nodes;

[Collection("app")]
public class LaunchTests
{
    static readonly string Packages = Path.Combine(LauncherApp.Device, "installed-packages.json");
    static readonly string Log = Path.Combine(LauncherApp.Device, "started-activities.log");
    static readonly string SettingsFile = Path.Combine(LauncherApp.Device, "sdcard", "Download", "BRISANIX_Settings.json");
    static readonly object Request = new { extra_dlls = new[] { "Redirect.dll", "HybridGame.dll" }, brisanix_token = "token-1" };

    static string ReadLog() => File.Exists(Log) ? File.ReadAllText(Log) : "";

    [Fact]
    public async Task LaunchReplacesTheSettingsAndOpensTheGame()
    {
        File.WriteAllText(Packages, """[{"packageName":"com.epicgames.fortnite","label":"Game","versionName":"28.10","versionCode":2810}]""");
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        // The file starts with isHybrid false, so a true value afterwards shows that the endpoint
        // wrote the file anew.
        File.WriteAllText(SettingsFile, """{"isHybrid":false}""");

        var answer = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/launch", Request);

        Assert.Equal("Fortnite should start now", (string)answer["error_code"]);
        var settings = JsonNode.Parse(File.ReadAllText(SettingsFile));
        Assert.True((bool)settings["isHybrid"]);
        Assert.Equal("not added", (string)settings["displayName"]);
        Assert.Equal("token-1", (string)settings["brisanixToken"]);
        // There are two spaces because the intent has no MIME type, and the stub prints its null
        // Type as nothing between Data and Flags.
        Assert.EndsWith("android.intent.action.VIEW com.epicgames.fortnite://fnauth/?code=token-1  NewTask\n", ReadLog());
    }

    [Fact]
    public async Task LaunchWithoutTheGameAnswersNoFortniteAndOpensNothing()
    {
        File.Delete(Packages);
        // The log is read before the call, so an unchanged log afterwards shows that no activity
        // was started.
        string log = ReadLog();

        var answer = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/launch", Request);

        Assert.Equal("ezfnlauncher.launcher.no_fortnite", (string)answer["error_code"]);
        Assert.Equal(log, ReadLog());
    }
}
