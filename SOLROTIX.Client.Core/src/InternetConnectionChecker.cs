/*
 * Checks whether the machine can reach the internet by probing up to three URLs in turn and
 * stopping at the first success: an overridable endpoint, then the product web address, then a
 * second Google endpoint. One HttpClient is created lazily and reused for all probes.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace SOLROTIX.Client.Core
{
    public static class InternetConnectionChecker
    {
        private static HttpClient? _httpClient;

        public static async Task<bool> CheckInternet(ILogger logger)
        {
            // SOLROTIX_INTERNET_CHECK_URL points the first endpoint elsewhere, e.g. at a local stand-in.
            bool connected = await CheckUrl(Environment.GetEnvironmentVariable("SOLROTIX_INTERNET_CHECK_URL") ?? "http://clients3.google.com/generate_204", logger);
            if (!connected)
            {
                connected = await CheckUrl(Constants.WebUrl, logger);
            }
            return connected || await CheckUrl("http://clients2.google.com/generate_204", logger);
        }

        private static async Task<bool> CheckUrl(string url, ILogger logger)
        {
            _httpClient = _httpClient ?? new HttpClient();
            try
            {
                // Any exception, such as a DNS failure or timeout, is logged and counted as
                // offline rather than rethrown. A non-success status logs the response body and
                // headers.
                using var response = await _httpClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                    return true;
                logger.Error($"Google endpoint {url} returned error[{response.StatusCode}]: " + await response.Content.ReadAsStringAsync() + " ; Headers: " + response.Headers.ToString());
                return false;
            }
            catch (Exception ex)
            {
                logger.Error("Could not get response from " + url, ex);
                return false;
            }
        }
    }
}
