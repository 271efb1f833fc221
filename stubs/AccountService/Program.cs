// Stand-in for the account service's two OAuth endpoints (a sign-in service that can't be had here): an access token
// for an authorization code it has not seen, an exchange code for an access token it issued. It listens on
// http://127.0.0.1:60102, or on the port given as its argument, and prints each code and token it issues.
using System.Security.Cryptography;

var usedCodes = new HashSet<string>();
var tokens = new HashSet<string>();
string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

var app = WebApplication.Create();

app.MapPost("/account/api/oauth/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string code = form["code"];
    lock (tokens)
    {
        if (form["grant_type"] != "authorization_code" || string.IsNullOrEmpty(code) || !usedCodes.Add(code))
            return Results.BadRequest(new { error = "invalid_grant", error_description = "The authorization code is missing, unknown or used." });
        string token = NewSecret();
        tokens.Add(token);
        Console.WriteLine($"Access token {token} for authorization code {code}");
        return Results.Json(new { access_token = token });
    }
});

app.MapGet("/account/api/oauth/exchange", (HttpRequest request) =>
{
    string authorization = request.Headers.Authorization.ToString();
    string token = authorization.StartsWith("bearer ") ? authorization["bearer ".Length..] : "";
    lock (tokens)
    {
        if (!tokens.Contains(token))
            return Results.Unauthorized();
        string code = NewSecret();
        Console.WriteLine($"Exchange code {code} for access token {token}");
        return Results.Json(new { code });
    }
});

app.Run($"http://127.0.0.1:{(args.Length > 0 ? args[0] : "60102")}");
