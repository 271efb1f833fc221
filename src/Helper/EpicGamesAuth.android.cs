/*
 * Turns an authorization code into an exchange code with two account-service calls. A form POST to
 * the token endpoint with the authorization_code grant returns an access token. That token
 * authorizes a GET to the exchange endpoint, whose code field is returned.
 */
namespace GalneVel.Helper;

using NetCoreServer;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;
using System.Web;
using Uri = Android.Net.Uri;
using WebClient = System.Net.WebClient;

public class OAuthSession
{
    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; }
}

public class ExchangeCode
{
    [JsonPropertyName("code")]
    public string Code { get; set; }
}

public static class EpicGamesAuth
{
    // The account service's base address: the setting ACCOUNT_SERVICE_URL, else the real service.
    static readonly string AccountServiceUrl = Environment.GetEnvironmentVariable("ACCOUNT_SERVICE_URL") ?? "https://account-public-service-prod.ol.epicgames.com";

    public static async Task<string> GetExchangeCodeFromAuthCode(string authcode)
    {
        // ParseQueryString on an empty string gives a collection whose ToString URL-encodes the
        // pairs; for code abc the body becomes
        // grant_type=authorization_code&includePerms=false&code=abc.
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add("grant_type", "authorization_code");
        query.Add("includePerms", "false");
        var fields = new Dictionary<string, string>
{
    { "code", authcode },
};
        foreach (var field in fields)
            query.Add(field.Key, field.Value);
        // Basic client credentials authorize the token call, and the Content-Type makes the server
        // read the body as a form.
        using (var client = new WebClient()
        {
            Headers =
{
    [HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded",
    [HttpRequestHeader.Authorization] = "basic <BASE64_CLIENT_CREDENTIALS>"
},
        })
        {
            string url = AccountServiceUrl + "/account/api/oauth/token";
            // A non-success status makes WebClient throw WebException, which reaches the caller
            // through the task.
            var response = await client.UploadStringTaskAsync(url, "POST", query.ToString())
                .ConfigureAwait(false);
            var res = JsonSerializer.Deserialize<OAuthSession>(response);
            var access_token = res.AccessToken;
            if (access_token != null)
            {
                using (var client2 = new WebClient())
                {
                    client2.Headers[HttpRequestHeader.Authorization] = $"bearer {access_token}";
                    url = AccountServiceUrl + "/account/api/oauth/exchange";
                    // A fresh client carries only the bearer header for the exchange call.
                    response = await client2.DownloadStringTaskAsync(url).ConfigureAwait(false);
                    var res2 = JsonSerializer.Deserialize<ExchangeCode>(response);
                    return res2.Code;
                }
            }
            // A successful token response without access_token deserializes with AccessToken null
            // and ends here.
            return null;
        }
        
    }
}
