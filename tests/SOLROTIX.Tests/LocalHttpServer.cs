/*
 * Runs a loopback HTTP listener for one test and hands each request to the caller's handler on its
 * own pool task. The constructor takes the given port, or one found by FreePort, then starts the
 * listener and an accept loop. Dispose stops the listener, which ends that loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SOLROTIX.Tests
{
    /// <summary>
    /// A loopback HTTP server for one test: every request goes to the handler.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LocalHttpServer(Action<HttpListenerContext> handler, int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        // GetContext throws once Dispose has stopped the listener, and returning
                        // here is how the accept loop ends.
                        return;
                    }
                    Task.Run(() =>
                    {
                        try
                        {
                            handler(context);
                        }
                        finally
                        {
                            // Closing the response sends it even when the handler threw or never
                            // closed it; a failure to close, as on a stopped listener, is ignored.
                            try { context.Response.Close(); } catch (Exception) { }
                        }
                    });
                }
            });
        }

        public int Port { get; }

        public string Url => $"http://127.0.0.1:{Port}";

        public static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
