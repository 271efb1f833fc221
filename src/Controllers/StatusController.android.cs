/*
 * Answers the status endpoint with a fixed success flag and the running assembly's version, so a
 * client can see that the local server is up and which build it runs.
 */
namespace GalneVel.Controllers;

using GalneVel.HTTPServerV2;
using NetCoreServer;
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

internal static class StatusControllerV2
{
    public static void GetLauncherStatus(HttpSession session)
    {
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

        return;
    }
}
