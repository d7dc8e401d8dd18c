/*
 * Downloads a URL into a local file, resuming from whatever part of the file already exists.
 * DownloadAsync gets the resource size with a HEAD request through GetHttpResourceSize and
 * compares it with the local file's length. It then sends a GET with a Range header starting at
 * that length and appends the body to the file. Progress is reported as a whole percentage, and
 * the call throws when the file does not end at exactly the advertised size. All instances share
 * one static HttpClient.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace SOLROTIX.Client.Core
{
    public class HttpResumingFileDownloader
    {
        private static HttpClient _httpClient = new HttpClient();

        private readonly string _url;
        private readonly string _destinationFile;

        public HttpResumingFileDownloader(string url, string destinationFile)
        {
            _url = url;
            _destinationFile = destinationFile;
        }

        public static async Task<long?> GetHttpResourceSize(string url)
        {
            using (HttpResponseMessage response = await _httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Head, url), HttpCompletionOption.ResponseHeadersRead))
            {
                if (response.IsSuccessStatusCode)
                {
                    // ContentLength is null when the server sends no Content-Length header, and
                    // DownloadAsync treats that as a failure. A non-success status also yields
                    // null.
                    return response.Content.Headers.ContentLength;
                }
            }
            return null;
        }

        public async Task DownloadAsync(Action<int>? progressPercentReport = null, CancellationToken? cancellationToken = null)
        {
            var resourceSize = await GetHttpResourceSize(_url);

            if (resourceSize == null)
            {
                throw new Exception($"Cannot get resource size from \"{_url}\"");
            }

            if (resourceSize < 1)
            {
                throw new Exception($"Invalid resource size from \"{_url}\" - {resourceSize}");
            }

            long downloadedSize = 0;
            if (File.Exists(_destinationFile))
            {
                downloadedSize = new FileInfo(_destinationFile).Length;
            }

            // A local file longer than the resource cannot be a prefix of it, so it is removed and
            // the download starts again from zero.
            if (downloadedSize > resourceSize)
            {
                // Delete the file if the downloaded size is greater than the resource size
                File.Delete(_destinationFile);
                downloadedSize = 0;
            }

            // Integer percentage: for example, 2,500,000 of 10,000,000 bytes gives 250,000,000 /
            // 10,000,000 = 25.
            progressPercentReport?.Invoke((int)((downloadedSize * 100) / resourceSize));

            if (downloadedSize == resourceSize)
            {
                // Already fully downloaded
                return;
            }

            var request = new HttpRequestMessage(HttpMethod.Get, _url);
            if (downloadedSize > 0)
            {
                // The open-ended range asks for the bytes from downloadedSize to the end. The
                // response body is appended to the existing file as received.
                request.Headers.Range = new RangeHeaderValue(downloadedSize, null);
            }

            using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken ?? CancellationToken.None))
            {
                response.EnsureSuccessStatusCode();

                var buffer = new byte[65536];

                using (var fileStream = new FileStream(_destinationFile, FileMode.Append))
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        while (true)
                        {
                            // Cancellation is checked before each 64 KB chunk, and ends a read that
                            // waits on the server.
                            if (cancellationToken?.IsCancellationRequested ?? false)
                            {
                                throw new OperationCanceledException("Download cancelled", cancellationToken.Value);
                            }

                            int bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken ?? CancellationToken.None);

                            if (bytesRead <= 0)
                            {
                                break;
                            }

                            await fileStream.WriteAsync(buffer, 0, bytesRead);
                            // Position in an append-mode stream counts from the start of the file,
                            // so downloadedSize stays the total file length, not just the bytes
                            // from this call.
                            downloadedSize = fileStream.Position;

                            progressPercentReport?.Invoke((int)((downloadedSize * 100) / resourceSize));
                        }
                    }
                }
            }

            progressPercentReport?.Invoke((int)((downloadedSize * 100) / resourceSize));

            // Also catches a stream that ended early without an error. The partial file is kept,
            // so a later call resumes from it.
            if (downloadedSize != resourceSize)
            {
                throw new Exception($"Downloaded size ({ downloadedSize }) != resource size ({ resourceSize }) for resource in {_url}");
            }
        }
    }
}
