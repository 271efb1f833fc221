/*
 * Tests the version endpoint. GET lists the versions written to Versions.json before the start.
 * POST with an executable path adds one entry carrying the build version read from that file, and
 * saves the list where DirectoryHelper.GetInstalledVersionsPath points.
 */
namespace GalneVel.Tests;

using GalneVel.Helper;
using System.Text;
using System.Text.Json.Nodes;

[Collection("app")]
public class VersionTests
{
    [Fact]
    public async Task VersionsKeptBeforeTheStartAreListed()
    {
        var versions = await LauncherApp.Call(HttpMethod.Get, "/ezfnlauncher/version");

        Assert.True(JsonNode.DeepEquals(JsonNode.Parse(LauncherApp.KeptVersions)[0], versions[0]));
    }

    [Fact]
    public async Task AddingAVersionKeepsItsBuildVersionOnce()
    {
        string game = Path.Combine(LauncherApp.Device, "FortniteClient.exe");
        // A small file holding the build string as UTF-16 followed by two zero bytes; the added
        // entry's buildVersion is expected to be read from it.
        File.WriteAllBytes(game, [0x4D, 0x5A, .. Encoding.Unicode.GetBytes("++Fortnite+Release-28.10-CL-32116959"), 0, 0]);

        var added = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/version", new { path = game });
        var again = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/version", new { path = game });

        // Index 1 is used because the fixture's kept version sits at index 0. Identical answers to
        // both posts show that the same path is not added twice.
        Assert.Equal(2, added.AsArray().Count);
        Assert.Equal(game, (string)added[1]["path"]);
        Assert.Equal("++Fortnite+Release-28.10-CL-32116959", (string)added[1]["buildVersion"]);
        Assert.True(JsonNode.DeepEquals(added, again));
        Assert.True(JsonNode.DeepEquals(added, JsonNode.Parse(File.ReadAllText(DirectoryHelper.GetInstalledVersionsPath()))));
    }
}
