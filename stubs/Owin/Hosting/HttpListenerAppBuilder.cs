// Stand-in for Microsoft.Owin.Hosting (not served here).
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
    /// <summary>
    /// Turns each HttpListener request into an HttpRequestMessage for the configured handler and
    /// writes its answer back.
    /// </summary>
    internal class HttpListenerAppBuilder : IAppBuilder, IDisposable
    {
        private HttpMessageInvoker _invoker;
        private HttpListener _listener;

        public IAppBuilder Use(HttpMessageHandler handler)
        {
            _invoker = new HttpMessageInvoker(handler, true);
            return this;
        }

        public IDisposable Listen(string url)
        {
            if (_invoker == null)
            {
                throw new InvalidOperationException("Startup configured no handler");
            }

            _listener = new HttpListener();
            _listener.Prefixes.Add(url.TrimEnd('/') + "/");
            _listener.Start();
            Task.Run(AcceptLoop);
            return this;
        }

        private async Task AcceptLoop()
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
                catch (HttpListenerException)
                {
                    continue;
                }

                _ = Task.Run(() => Serve(context));
            }
        }

        private async Task Serve(HttpListenerContext context)
        {
            try
            {
                using (var request = ToRequestMessage(context.Request))
                using (var response = await _invoker.SendAsync(request, CancellationToken.None))
                {
                    await WriteResponse(response, context.Response);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    context.Response.StatusCode = 500;
                    var body = System.Text.Encoding.UTF8.GetBytes(ex.Message);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception)
                {
                    // The client is gone; nothing is left to answer.
                }
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static HttpRequestMessage ToRequestMessage(HttpListenerRequest source)
        {
            var request = new HttpRequestMessage(new HttpMethod(source.HttpMethod), source.Url);
            if (source.HasEntityBody)
            {
                request.Content = new StreamContent(source.InputStream);
            }

            foreach (var name in source.Headers.AllKeys)
            {
                var values = source.Headers.GetValues(name);
                if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
                {
                    request.Content.Headers.TryAddWithoutValidation(name, values);
                }
            }
            return request;
        }

        private static async Task WriteResponse(HttpResponseMessage source, HttpListenerResponse target)
        {
            target.StatusCode = (int)source.StatusCode;
            target.StatusDescription = source.ReasonPhrase ?? source.StatusCode.ToString();

            var headers = source.Headers.AsEnumerable();
            if (source.Content != null)
            {
                headers = headers.Concat(source.Content.Headers);
            }
            foreach (var header in headers)
            {
                if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) ||
                    header.Key.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                target.Headers[header.Key] = string.Join(", ", header.Value);
            }

            var body = source.Content != null ? await source.Content.ReadAsByteArrayAsync() : new byte[0];
            target.ContentLength64 = body.Length;
            await target.OutputStream.WriteAsync(body, 0, body.Length);
        }

        public void Dispose()
        {
            if (_listener != null && _listener.IsListening)
            {
                _listener.Stop();
                _listener.Close();
            }
            _invoker?.Dispose();
        }
    }
}
