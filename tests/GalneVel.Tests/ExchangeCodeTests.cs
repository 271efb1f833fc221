namespace GalneVel.Tests;

using System.Diagnostics;

[Collection("app")]
public class ExchangeCodeTests
{
    [Fact]
    public async Task AnAuthorizationCodeIsTradedForTheExchangeCodeOfTheAccountService()
    {
        // The account service stand-in, on the port that the fixture's ACCOUNT_SERVICE_URL names.
        var service = Process.Start(new ProcessStartInfo("dotnet", ["AccountService.dll", "60104"])
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
        });
        try
        {
            // Reads the service's console until ASP.NET Core reports that it is listening, so the
            // API call does not reach a closed port.
            while (!service.StandardOutput.ReadLine().Contains("Now listening")) { }

            var answer = await LauncherApp.Call(HttpMethod.Post, "/ezfnlauncher/get_exchange_code", new { authorization_code = "auth-1" });

            string issued;
            // Skips the access-token line. For the line "Exchange code X for access token Y", word
            // 2 of the space split is X.
            while (!(issued = service.StandardOutput.ReadLine()).StartsWith("Exchange code ")) { }
            Assert.Equal(issued.Split(' ')[2], (string)answer["exchange_code"]);
        }
        finally
        {
            service.Kill();
        }
    }
}
