/*
 * Starts the client API on a free port with action callbacks that throw if reached, then checks
 * its endpoints over HTTP. Ping and info report the configured version, and secureParams returns a
 * GUID and a time. Secure packets without a valid signature get an empty answer, and CORS headers
 * go to the portal origin alone. After the API is disposed, the port no longer answers.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using SOLROTIX.Client.API;
using SOLROTIX.Client.Core.Dtos;
using Xunit;

namespace SOLROTIX.Tests
{
    public class SolrotixApiTests
    {
        /// <summary>
        /// Only this origin gets an Access-Control-Allow-Origin header back.
        /// </summary>
        private const string PortalOrigin = "https://paddock.racing-portal.example";

        [Fact]
        public void Api_answers_ping_info_secureParams_secure_and_cors_for_the_portal_only()
        {
            // The API logs through the static Logger.Current, so a test logger is set before
            // Start.
            Logger.Current = new TestLogger();
            var port = LocalHttpServer.FreePort();
            var settings = new SolrotixClientApiSettings { ListenPort = port, SteamPath = "/nonexistent-steam", Version = "1.2.3.4" };
            // Each action callback throws, so the empty 200 answers to the secure posts below show
            // no packet reached one.
            var callbacks = new SolrotixApiCallbacks
            {
                LaunchRequest = r => throw new InvalidOperationException("an unsigned packet reached a callback"),
                CheckContent = r => throw new InvalidOperationException("an unsigned packet reached a callback"),
                InstallContent = r => throw new InvalidOperationException("an unsigned packet reached a callback"),
                UploadCarLivery = r => throw new InvalidOperationException("an unsigned packet reached a callback"),
                GetStatusText = () => "Ready",
            };

            using (SolrotixApi.Start(settings, callbacks))
            using (var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") })
            {
                Assert.Equal("\"1.2.3.4\"", client.GetStringAsync("ping").Result);

                var info = JObject.Parse(client.GetStringAsync("info").Result);
                Assert.Equal("1.2.3.4", (string)info["version"]);
                // With the Steam path pointing nowhere, steamId comes back as JSON null.
                Assert.Equal(JTokenType.Null, info["steamId"].Type);

                // secureParams is a JSON string of the form guid:time; splitting with a count of 2
                // keeps the colons inside the time together.
                var secureParams = JToken.Parse(client.GetStringAsync("secureParams").Result).Value<string>().Split(new[] { ':' }, 2);
                Assert.True(Guid.TryParse(secureParams[0], out _));
                Assert.True(DateTime.Now.Subtract(DateTime.Parse(secureParams[1])).TotalMinutes < 1);

                var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"Type\":\"Ping\"}"));
                var signature = Convert.ToBase64String(new byte[256]);
                // One packet has no signature part and one has a colon-joined signature; each gets
                // status 200 with an empty JSON string.
                foreach (var packet in new[] { payload, payload + ":" + signature })
                {
                    var response = client.PostAsync("secure", new StringContent("{\"packet\":\"" + packet + "\"}", Encoding.UTF8, "application/json")).Result;
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    Assert.Equal("\"\"", response.Content.ReadAsStringAsync().Result);
                }

                Assert.Equal(PortalOrigin, Preflight(client, PortalOrigin).Headers.GetValues("Access-Control-Allow-Origin").Single());
                // A preflight from any other origin gets no allow-origin header, and neither does
                // a plain GET from one.
                Assert.False(Preflight(client, "https://other.example").Headers.Contains("Access-Control-Allow-Origin"));

                var request = new HttpRequestMessage(HttpMethod.Get, "ping");
                request.Headers.Add("Origin", "https://other.example");
                Assert.False(client.SendAsync(request).Result.Headers.Contains("Access-Control-Allow-Origin"));
            }

            using (var client = new HttpClient())
            {
                // Disposing the value Start returned stops the listener, so a new request to the
                // port fails.
                Assert.ThrowsAny<Exception>(() => client.GetStringAsync($"http://127.0.0.1:{port}/ping").Result);
            }
        }

        /// <summary>
        /// Sends a CORS preflight for a POST to secure with a content-type header, as a browser
        /// does before posting JSON.
        /// </summary>
        private static HttpResponseMessage Preflight(HttpClient client, string origin)
        {
            var request = new HttpRequestMessage(HttpMethod.Options, "secure");
            request.Headers.Add("Origin", origin);
            request.Headers.Add("Access-Control-Request-Method", "POST");
            request.Headers.Add("Access-Control-Request-Headers", "content-type");
            return client.SendAsync(request).Result;
        }
    }
}
