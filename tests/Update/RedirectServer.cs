/*
 * Serves a local HTTP endpoint whose /go path answers with a redirect, so code that follows
 * redirects can be run without any outside network.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace LiteRecorder.Tests.Update
{
    /// <summary>
    /// An HTTP listener on a free port of 127.0.0.1: "go" redirects to "releases?session=1",
    /// every other path answers 200.
    /// </summary>
    sealed class RedirectServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public RedirectServer()
        {
            // Port 0 lets the OS pick a free port; the probe is stopped at once so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            Task.Run(Serve);
        }

        public string Root { get; }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // Closing the listener in Dispose makes GetContextAsync throw, and that throw ends
                // this loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                if (context.Request.Url.AbsolutePath == "/go")
                    context.Response.Redirect(Root + "releases?session=1");
                // Close sends the response, either with the redirect or as a plain 200.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
