/*
 * Serves the exchange-code endpoint: the authorization code from the JSON body is passed to
 * EpicGamesAuth, and the resulting exchange code is sent back as indented JSON with wildcard CORS
 * headers.
 */
namespace GalneVel.Controllers;

using GalneVel.HTTPServerV2;
using NetCoreServer;
using System.Text.Json;
using System.Text.Json.Serialization;

public class SetAccountRequest
{
    [JsonPropertyName("token")]
    public string Token { get; set; }
}

public class EpicGamesAuthRequest
{
    [JsonPropertyName("authorization_code")]
    public string authorizationCode { get; set; }
}

internal static class EpicGamesAuthControllerV2
{
    public static void GetExchangeCode(HttpSession session, HttpRequest request)
    {
        // A body without authorization_code leaves authorizationCode null, and that null is passed
        // on unchanged.
        EpicGamesAuthRequest req = JsonSerializer.Deserialize<EpicGamesAuthRequest>(request.Body);
        // Result blocks until both account-service calls finish, so a failed call throws here; a
        // null code is dropped by WhenWritingNull, so the reply is just an empty object {}.
        var json = new { exchange_code = GalneVel.Helper.EpicGamesAuth.GetExchangeCodeFromAuthCode(req.authorizationCode).Result };
        session.Response.Clear();
        session.Response.SetBegin(200, "HTTP/1.1");
        session.Response.SetHeader("Content-Type", "application/json");
        session.Response.SetHeader("Access-Control-Allow-Origin", "*");
        session.Response.SetHeader("Access-Control-Allow-Headers", "*");
        session.Response.SetBody(JsonSerializer.Serialize(json, new JsonSerializerOptions()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        }));
        session.SendResponseAsync(session.Response);

        return;
    }
}
