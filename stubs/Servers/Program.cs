// Stand-in for the game's name service and entrance service (a plain HTTP server on 127.0.0.1).
//   GET /batchlocate?client_id=<game>:<version>&services=a,b  -> {"servers": {"a": {"host","path","schema"}, ...}}
//       every service asked for is located at this server itself.
//   GET /entrance?client_id=<game>:<version>&bundle_id=<id>    -> the entrance info for that client: its own
//       version and bundle id, the gate address, CDN and download URL of the settings, the caller's IP, the times.
//   Any other path -> 404, among them /gm/GMCommandSet.txt (the GM console's command set: there is none here).
// Settings (command line, else environment): --port/STANDIN_PORT (0: a free port), --min-version/STANDIN_MIN_VERSION
// (minimum compatible app version; default: the client's own), --gate/STANDIN_GATE_ADDR (gate addresses for the
// game server, ';'-separated; the first one, on 127.0.0.1, is served by the gate stand-in in Gate.cs), --login-errcode/
// STANDIN_LOGIN_ERRCODE (the gate's LoginAck errCode, default 0), --cdn/STANDIN_CDN_URL (default: <this server>/cdn), --download-url/STANDIN_DOWNLOAD_URL.
// Prints "listening on <url>" once it serves (after the gate's "gate listening on" and "gate public key" lines).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

static class Program
{
    static readonly Dictionary<string, string> sSettings = new();

    internal static string Setting(string name, string env, string fallback)
    {
        if (sSettings.TryGetValue(name, out var value)) return value;
        return Environment.GetEnvironmentVariable(env) ?? fallback;
    }

    static int Main(string[] args)
    {
        for (var i = 0; i + 1 < args.Length; i += 2)
        {
            sSettings[args[i].TrimStart('-')] = args[i + 1];
        }
        var port = int.Parse(Setting("port", "STANDIN_PORT", "0"));
        var listener = Listen(ref port);
        var baseUrl = $"http://127.0.0.1:{port}";
        var gateAddr = Setting("gate", "STANDIN_GATE_ADDR", string.Empty).Split(';')[0];
        if (IPEndPoint.TryParse(gateAddr, out var gateEndPoint) && IPAddress.IsLoopback(gateEndPoint.Address))
        {
            new Gate(int.Parse(Setting("login-errcode", "STANDIN_LOGIN_ERRCODE", "0"))).Start(gateEndPoint);
        }
        Console.WriteLine($"listening on {baseUrl}");
        Console.Out.Flush();
        while (true)
        {
            var context = listener.GetContext();
            Task.Run(() => Handle(context, baseUrl, port));
        }
    }

    static HttpListener Listen(ref int port)
    {
        for (var attempt = 0; ; attempt++)
        {
            var p = port != 0 ? port : GetFreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{p}/");
            try
            {
                listener.Start();
                port = p;
                return listener;
            }
            catch (HttpListenerException) when (port == 0 && attempt < 5)
            {
                listener.Close();
            }
        }
    }

    static int GetFreePort()
    {
        var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    static void Handle(HttpListenerContext context, string baseUrl, int port)
    {
        var request = context.Request;
        object reply;
        var status = 200;
        var path = request.Url.AbsolutePath.TrimEnd('/');
        var clientId = request.QueryString["client_id"] ?? string.Empty;
        var colon = clientId.LastIndexOf(':');
        var clientVersion = colon >= 0 ? clientId.Substring(colon + 1) : string.Empty;
        if (path.EndsWith("/batchlocate"))
        {
            var servers = new Dictionary<string, object>();
            foreach (var service in (request.QueryString["services"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                servers[service] = new { host = $"127.0.0.1:{port}", path = string.Empty, schema = "http" };
            }
            reply = new { client_id = clientId, servers };
        }
        else if (path.EndsWith("/entrance") && clientVersion.Length > 0)
        {
            var nowMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            reply = new Dictionary<string, object>
            {
                ["client_version"] = clientVersion,
                ["bundle_id"] = request.QueryString["bundle_id"] ?? string.Empty,
                ["gate_addr"] = Setting("gate", "STANDIN_GATE_ADDR", string.Empty),
                ["res_version"] = clientVersion,
                ["cdn_url"] = Setting("cdn", "STANDIN_CDN_URL", baseUrl + "/cdn"),
                ["flag_debug"] = "1",
                ["mt_reason"] = string.Empty,
                ["open_ts"] = 0,
                ["now_ts"] = nowMs / 1000,
                ["hotfix"] = 0,
                ["client_ip"] = request.RemoteEndPoint?.Address.ToString() ?? string.Empty,
                ["download_url"] = Setting("download-url", "STANDIN_DOWNLOAD_URL", baseUrl + "/download"),
                ["mt_start_at_ts"] = 0,
                ["mt_end_at_ts"] = 0,
                ["server_now_ts_millisecond"] = nowMs,
                ["min_compatible_version"] = Setting("min-version", "STANDIN_MIN_VERSION", clientVersion),
                ["bundle_source"] = Array.Empty<object>(),
            };
        }
        else
        {
            status = 404;
            reply = new { error = "not found: " + path };
        }
        Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
        var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
