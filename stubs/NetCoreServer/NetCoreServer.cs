// Replacement for the NetCoreServer library, which no registry here serves: the HTTP server and session members that
// the app calls, doing the HTTP work with System.Net.HttpListener.
namespace NetCoreServer;

using System.Net;
using System.Net.Sockets;
using System.Text;

public abstract class HttpServer
{
    readonly HttpListener _listener = new();

    protected HttpServer(IPAddress address, int port)
    {
        _listener.Prefixes.Add($"http://{(address.Equals(IPAddress.Any) ? "*" : address)}:{port}/");
        // HttpListener matches the Host header as well: on the loopback address, a socket server answers "localhost" too.
        if (address.Equals(IPAddress.Loopback))
            _listener.Prefixes.Add($"http://localhost:{port}/");
    }

    public bool Start()
    {
        try
        {
            _listener.Start();
        }
        catch (HttpListenerException)
        {
            // HttpListener fails to start when another listener, in this process or another, holds the port.
            OnError(SocketError.AddressAlreadyInUse);
            return false;
        }
        new Thread(() =>
        {
            while (true)
            {
                var context = _listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => ((HttpSession)CreateSession()).Receive(context));
            }
        }) { IsBackground = true }.Start();
        return true;
    }

    protected abstract TcpSession CreateSession();

    protected virtual void OnError(SocketError error) { }
}

public abstract class TcpSession
{
}

public class HttpSession : TcpSession
{
    HttpListenerContext _context;

    public HttpSession(HttpServer server) { }

    public HttpRequest Request { get; private set; }

    public HttpResponse Response { get; } = new();

    internal void Receive(HttpListenerContext context)
    {
        _context = context;
        var headers = context.Request.Headers.AllKeys.Select(name => (name, context.Request.Headers[name])).ToList();
        Request = new HttpRequest(context.Request.HttpMethod, context.Request.RawUrl, headers, new StreamReader(context.Request.InputStream).ReadToEnd());
        try
        {
            OnReceivedRequest(Request);
        }
        catch (Exception e)
        {
            // One handler that throws ends its own connection, not the server.
            OnReceivedRequestError(Request, e.ToString());
            context.Response.Abort();
        }
    }

    /// <summary>
    /// Unlike NetCoreServer's version, this returns nothing instead of a bool. It writes the body
    /// at once and closes the response, so a session answers only one request.
    /// </summary>
    public void SendResponseAsync(HttpResponse response)
    {
        _context.Response.StatusCode = response.Status;
        foreach (var (name, value) in response.Headers)
            _context.Response.Headers.Add(name, value);
        byte[] body = Encoding.UTF8.GetBytes(response.Body);
        _context.Response.ContentLength64 = body.Length;
        _context.Response.OutputStream.Write(body);
        _context.Response.Close();
    }

    protected virtual void OnReceivedRequest(HttpRequest request) { }

    protected virtual void OnReceivedRequestError(HttpRequest request, string error) { }

    protected virtual void OnError(SocketError error) { }
}

public class HttpRequest
{
    readonly List<(string, string)> _headers;

    internal HttpRequest(string method, string url, List<(string, string)> headers, string body) =>
        (Method, Url, _headers, Body) = (method, url, headers, body);

    public string Method { get; }

    public string Url { get; }

    public long Headers => _headers.Count;

    public (string, string) Header(int i) => _headers[i];

    public string Body { get; }

    public override string ToString() => $"{Method} {Url}\n{Body}";
}

public class HttpResponse
{
    internal int Status;
    internal readonly List<(string Name, string Value)> Headers = new();
    internal string Body = "";

    public void Clear()
    {
        Status = 0;
        Headers.Clear();
        Body = "";
    }

    /// <summary>
    /// The protocol is ignored here. NetCoreServer writes it into the status line, while
    /// HttpListener writes its own.
    /// </summary>
    public void SetBegin(int status, string protocol) => Status = status;

    public void SetHeader(string name, string value) => Headers.Add((name, value));

    public void SetBody(string body) => Body = body;
}
