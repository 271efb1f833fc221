/*
 * Uses the app started once by the LauncherApp fixture. It checks that the activity's window shows
 * MainPage with WebViewMain pointing at the launcher site, and that the status endpoint answers
 * success with the assembly version.
 */
namespace GalneVel.Tests;

[Collection("app")]
public class StartTests(LauncherApp app)
{
    [Fact]
    public async Task StartOpensTheLauncherPageAndServesTheApi()
    {
        var page = Assert.IsType<MainPage>(((Window)app.Activity.Window).Page);
        var source = Assert.IsType<UrlWebViewSource>(page.FindByName<WebView>("WebViewMain").Source);
        Assert.Equal("https://launcher-site.example/launcher?inBrowser=false", source.Url);
        Assert.NotNull(await LauncherApp.Call(HttpMethod.Get, "/ezfnlauncher/status"));
    }

    [Fact]
    public async Task StatusAnswersSuccessAndTheAppVersion()
    {
        var status = await LauncherApp.Call(HttpMethod.Get, "/ezfnlauncher/status");

        Assert.Equal("success", (string)status["stats"]);
        Assert.Equal(typeof(MainApplication).Assembly.GetName().Version.ToString(), (string)status["version"]);
    }
}
