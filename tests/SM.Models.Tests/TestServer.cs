using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SM.Models.Tests
{
    /// <summary>
    /// A web API stand-in on the loopback address: the reachability probe is answered 401 like a
    /// live server, every other request by the handler given (status code and JSON body).
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<string, string, (int, string)> handler;

        public ConcurrentQueue<(string Path, string Body)> Requests { get; } = new ConcurrentQueue<(string, string)>();
        public string ApiUrl { get; }

        public TestServer(Func<string, string, (int, string)> handler)
        {
            this.handler = handler;
            // Binding to port 0 lets the OS pick a free port, which is then freed and handed to
            // the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            ApiUrl = $"http://127.0.0.1:{port}/api/";
            // Serve runs in the background. The listener is already started, so requests can
            // arrive as soon as the constructor returns.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose stops the listener, which ends the loop.
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                var path = context.Request.Url.AbsolutePath;
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = await reader.ReadToEndAsync();
                int status;
                string reply;
                // The reachability probe is not queued, so Requests holds only API calls.
                if (path.EndsWith("/Home/Ping"))
                {
                    (status, reply) = (401, "");
                }
                else
                {
                    // Targets lose the "/api/" prefix, e.g. "/api/Sync/One" becomes "Sync/One".
                    // Requests are served one at a time because each is awaited before the next.
                    var target = path.StartsWith("/api/") ? path.Substring(5) : path.TrimStart('/');
                    Requests.Enqueue((target, body));
                    (status, reply) = handler(target, body);
                }
                // A null reply is sent as an empty body.
                var bytes = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
