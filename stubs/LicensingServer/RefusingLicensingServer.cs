// Stand-in for the licensing web server that 047 (licence refresh, GET /v1/RTK/LicenseKey/{key})
// and 045 (container download, GET /v1/RTK/Containers/{type}/{id}) call. The real server cannot be
// had, so this one listens on 127.0.0.1 and refuses every request with 403 Forbidden. It keeps the
// paths it was asked for, so a caller can see which request reached it.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VELMELIN.Stubs.LicensingServer
{
    public sealed class RefusingLicensingServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Starts listening on 127.0.0.1 at the given port, or at a free one when the port is 0.
        /// </summary>
        public RefusingLicensingServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            BaseUrl = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public string BaseUrl { get; }

        /// <summary>
        /// Path and query of every request received, in order.
        /// </summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                Requests.Enqueue(context.Request.Url.PathAndQuery);
                try
                {
                    var body = Encoding.UTF8.GetBytes("Refused: this is a stand-in for the licensing server.");
                    context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                    context.Response.ContentType = "text/plain";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException)
                {
                    // The framework has already answered this request (a POST without
                    // Content-Length); the next one is refused as usual.
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// Runs the stand-in by hand: "dotnet run [port]", until it is stopped (Ctrl+C or a signal).
        /// </summary>
        public static void Main(string[] args)
        {
            using (var server = new RefusingLicensingServer(args.Length > 0 ? int.Parse(args[0]) : 0))
            using (var stopped = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stopped.Set();
                };
                Console.WriteLine($"Licensing server stand-in refusing every request at {server.BaseUrl}. Ctrl+C stops it.");
                stopped.Wait();
            }
        }
    }
}
