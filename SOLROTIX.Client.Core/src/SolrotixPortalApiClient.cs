/*
 * Uploads a livery package file to the portal as a multipart POST and turns any non-2xx reply into
 * an exception. EnsureSuccess prefers a message supplied by the server, raised as UserException,
 * over a generic failure.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SOLROTIX.Client.Core.Exceptions;
using System.IO;
using System.Globalization;
using System.Web;
using Newtonsoft.Json;

namespace SOLROTIX.Client.Core
{
    public class SolrotixPortalApiClient
    {
        /// <summary>
        /// SOLROTIX_PORTAL_API_URL points the uploads elsewhere, e.g. at a local stand-in.
        /// </summary>
        private static readonly string PortalApiBase = Environment.GetEnvironmentVariable("SOLROTIX_PORTAL_API_URL") ?? "https://paddock.example";

        public async Task UploadCustomLiveryAsync(int carId, string packageFilePath, string temporaryAccessToken)
        {
            using var httpClient = new HttpClient();

            using var content = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture));
            // The FileStream is owned by the StreamContent and is released when the content is
            // disposed. A missing file throws before any request is sent.
            content.Add(new StreamContent(new FileStream(packageFilePath, FileMode.Open)), "file", Path.GetFileName(packageFilePath));

            // The token travels URL-encoded in the _tat query parameter.
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = content,
                RequestUri = new Uri($"{PortalApiBase}/api/client-app/cars/{carId}/skins?_tat={HttpUtility.UrlEncode(temporaryAccessToken)}"),
            };
            httpRequestMessage.Headers.Add("X-Requested-With", "XMLHttpRequest");
            using var response = await httpClient.SendAsync(httpRequestMessage);

            await this.EnsureSuccess(response);
        }

        private async Task EnsureSuccess(HttpResponseMessage response)
        {
            // Any 2xx status counts as success; for example, 204 returns without reading the body.
            if ((int)response.StatusCode >= 200 && (int)response.StatusCode < 300)
            {
                return;
            }

            var payload = await response.Content.ReadAsStringAsync();
            var src = new { message = string.Empty };
            // An empty body yields null here, so the generic exception follows. A JSON body with
            // an empty or missing message ends the same way.
            var deserialized = JsonConvert.DeserializeAnonymousType(payload, src);
            if (!string.IsNullOrEmpty(deserialized?.message))
            {
                throw new UserException(deserialized.message);
            }

            throw new Exception("Request failed");
        }
    }
}
