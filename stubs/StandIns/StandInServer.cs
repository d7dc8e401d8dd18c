// Stand-in for the portal's outside servers, on this machine only; see README.md.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SOLROTIX.StandIns
{
    /// <summary>
    /// Answers on 127.0.0.1:
    ///   GET /generate_204                       internet check
    ///   GET /client-app/latest.txt              update feed: version, installer name, suggested API ports, url
    ///   GET /client-app/&lt;installer&gt;             the installer of that version: this program (InstallerStandIn)
    ///   POST /api/client-app/cars/{id}/skins    livery upload (multipart "file", token in _tat), kept under ROOT/uploads
    ///   GET|HEAD /mods/&lt;file&gt;                    files under ROOT/mods, with Range requests
    /// </summary>
    public class StandInServer
    {
        private readonly int _port;
        private readonly string _root;
        private readonly string _latestVersion;
        private readonly string[] _tokens;
        private readonly long _bytesPerSecond;

        public StandInServer(int port, string root, string latestVersion, string[] tokens, long bytesPerSecond)
        {
            _port = port;
            _root = Path.GetFullPath(root);
            _latestVersion = latestVersion;
            _tokens = tokens;
            _bytesPerSecond = bytesPerSecond;
        }

        private string InstallerName => $"{InstallerStandIn.NamePrefix}{_latestVersion}.exe";

        public void Run()
        {
            Directory.CreateDirectory(Path.Combine(_root, "mods"));
            Directory.CreateDirectory(Path.Combine(_root, "uploads"));

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{_port}/");
            listener.Start();
            Console.WriteLine($"Stand-in server on http://127.0.0.1:{_port}/, files in {_root}");

            while (true)
            {
                var context = listener.GetContext();
                Task.Run(() => Serve(context));
            }
        }

        private async Task Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            Console.WriteLine($"{DateTime.Now:s} {request.HttpMethod} {request.Url.PathAndQuery}");

            try
            {
                if (path == "/generate_204")
                {
                    response.StatusCode = 204;
                }
                else if (path == "/client-app/latest.txt")
                {
                    await WriteText(response, 200, $"{_latestVersion}\n{InstallerName}\n\n\n", "text/plain");
                }
                else if (path == "/client-app/" + InstallerName)
                {
                    await SendFile(request, response, typeof(StandInServer).Assembly.Location);
                }
                else if (request.HttpMethod == "POST" && path.StartsWith("/api/client-app/cars/") && path.EndsWith("/skins"))
                {
                    await ReceiveLivery(request, response, path.Split('/')[4]);
                }
                else if (path.StartsWith("/mods/") && (request.HttpMethod == "GET" || request.HttpMethod == "HEAD"))
                {
                    await SendFile(request, response, Path.Combine(_root, "mods", Path.GetFileName(path)));
                }
                else
                {
                    await WriteText(response, 404, "Not found", "text/plain");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("  failed: " + ex.Message);
                try
                {
                    response.StatusCode = 500;
                }
                catch (Exception)
                {
                    // Headers were sent already.
                }
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                    // The client went away.
                }
            }
        }

        private async Task ReceiveLivery(HttpListenerRequest request, HttpListenerResponse response, string carId)
        {
            var token = request.QueryString["_tat"];
            if (string.IsNullOrEmpty(token) || (_tokens.Length > 0 && !_tokens.Contains(token)))
            {
                await WriteText(response, 401, "{\"message\":\"Temporary access token is not valid, open the upload from the portal again\"}", "application/json");
                return;
            }

            var content = new StreamContent(request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            var parts = await content.ReadAsMultipartAsync();
            var filePart = parts.Contents.FirstOrDefault(x => x.Headers.ContentDisposition?.Name?.Trim('"') == "file");
            if (filePart == null)
            {
                await WriteText(response, 400, "{\"message\":\"No file was uploaded\"}", "application/json");
                return;
            }

            var bytes = await filePart.ReadAsByteArrayAsync();
            if (bytes.Length < 4 || bytes[0] != 'P' || bytes[1] != 'K')
            {
                await WriteText(response, 400, "{\"message\":\"The livery package is not a zip file\"}", "application/json");
                return;
            }

            var folder = Path.Combine(_root, "uploads", "car-" + Path.GetFileName(carId));
            Directory.CreateDirectory(folder);
            var fileName = Path.GetFileName(filePart.Headers.ContentDisposition.FileName?.Trim('"') ?? "livery.zip");
            var target = Path.Combine(folder, fileName);
            File.WriteAllBytes(target, bytes);
            Console.WriteLine($"  saved {bytes.Length} bytes to {target}");

            await WriteText(response, 200, "{\"success\":true}", "application/json");
        }

        private async Task SendFile(HttpListenerRequest request, HttpListenerResponse response, string file)
        {
            if (!File.Exists(file))
            {
                await WriteText(response, 404, "Not found", "text/plain");
                return;
            }

            var length = new FileInfo(file).Length;
            long start = 0;
            var range = request.Headers["Range"];
            if (range != null && range.StartsWith("bytes=") && long.TryParse(range.Substring(6).Split('-')[0], out var from) && from < length)
            {
                start = from;
                response.StatusCode = 206;
                response.AddHeader("Content-Range", $"bytes {start}-{length - 1}/{length}");
            }

            response.ContentType = "application/octet-stream";
            response.AddHeader("Accept-Ranges", "bytes");
            response.ContentLength64 = length - start;
            if (request.HttpMethod == "HEAD")
            {
                return;
            }

            using (var stream = File.OpenRead(file))
            {
                stream.Position = start;
                var buffer = new byte[_bytesPerSecond > 0 ? Math.Max(1024, _bytesPerSecond / 10) : 65536];
                int read;
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await response.OutputStream.WriteAsync(buffer, 0, read);
                    if (_bytesPerSecond > 0)
                    {
                        Thread.Sleep((int)(read * 1000L / _bytesPerSecond));
                    }
                }
            }
        }

        private static async Task WriteText(HttpListenerResponse response, int status, string text, string contentType)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
        }
    }
}
