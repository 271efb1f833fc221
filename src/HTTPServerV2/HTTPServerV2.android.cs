/*
 * Runs the loopback HTTP server for the launcher API on NetCoreServer. HttpCacheServer creates one
 * HttpCacheSession per connection. Each request goes through an Origin check and is then sent to a
 * controller chosen by URL and method. Controllers fill in session.Response and send it
 * themselves; the session replies directly only with 403 or 404.
 */
namespace GalneVel.HTTPServerV2;

using GalneVel.Controllers;
using NetCoreServer;
using System;
using System.Net;
using System.Net.Sockets;

class HttpCacheSession : HttpSession
{
    public HttpCacheSession(HttpServer server) : base(server) { }

    protected override void OnReceivedRequest(HttpRequest request)
    {
        Console.WriteLine(request);

        // Requests that have no Origin header at all skip this check and go on to routing.
        for (int i = 0; i < request.Headers; i++)
        {
            var (name, value) = request.Header(i);
            // Web pages other than the launcher page that MainPage shows may not call the API.
            if (name.Equals("Origin", StringComparison.OrdinalIgnoreCase) && value != "https://launcher-site.example")
            {
                Response.Clear();
                Response.SetBegin(403, "HTTP/1.1");
                SendResponseAsync(Response);
                return;
            }
        }

        // Routes match by substring and the first match wins, so order matters. For example,
        // /ezfnlauncher/launch is tested before the version routes, and status, exchange-code and
        // launch accept any method.
        if (request.Url.Contains("/ezfnlauncher/status"))
        {
            StatusControllerV2.GetLauncherStatus(this);
        }
        else if (request.Url.Contains("/ezfnlauncher/get_exchange_code"))
        {
            EpicGamesAuthControllerV2.GetExchangeCode(this, Request);
        }
        else if (request.Url.Contains("/ezfnlauncher/launch"))
        {
            LauncherControllerV2.Launch(this, Request);
        }
        else if (request.Url.Contains("/ezfnlauncher/version") && request.Method == "GET")
        {
            VersionControllerV2.GetVersions(this);
        }
        else if (request.Url.Contains("/ezfnlauncher/version") && request.Method == "POST")
        {
            VersionControllerV2.TryToAddNewVersion(this, Request);
        }
        else if (request.Url.Contains("/ezfnlauncher/install-apk") && request.Method == "POST")
        {
            InstallSeasonControllerV2.InstallNewSeason(this, Request);
        }
        else
        {
            Response.Clear();
            Response.SetBegin(404, "HTTP/1.1");
            SendResponseAsync(Response);
        }
    }

    protected override void OnReceivedRequestError(HttpRequest request, string error)
    {
        Console.WriteLine($"Request error: {error}");
    }

    protected override void OnError(SocketError error)
    {
        Console.WriteLine($"HTTP session caught an error: {error}");
    }
}

class HttpCacheServer : HttpServer
{
    public HttpCacheServer(IPAddress address, int port) : base(address, port) { }

    /// <summary>
    /// One session object per accepted connection; the routing above runs inside it.
    /// </summary>
    protected override TcpSession CreateSession() { return new HttpCacheSession(this); }

    protected override void OnError(SocketError error)
    {
        Console.WriteLine($"HTTP session caught an error: {error}");
    }
}

public static class HTTPServerV2
{
    public static void Start()
    {
        // Listens on loopback port 60101 only, so only processes on the device can connect; the
        // server instance is not stored anywhere.
        var server = new HttpCacheServer(IPAddress.Loopback, 60101);
        server.Start();
    }
}
