// Stand-in for Microsoft.AspNet.WebApi.Cors (not served here).
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http.Cors
{
    /// <summary>
    /// Answers a preflight (OPTIONS with Access-Control-Request-Method) itself, and adds
    /// Access-Control-Allow-Origin to other answers only when the request's Origin is in the
    /// policy. Requests without an Origin pass untouched.
    /// </summary>
    internal class CorsMessageHandler : DelegatingHandler
    {
        private readonly ICorsPolicyProvider _provider;

        public CorsMessageHandler(ICorsPolicyProvider provider)
        {
            _provider = provider;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var origin = request.Headers.TryGetValues("Origin", out var origins) ? origins.FirstOrDefault() : null;
            if (origin == null)
            {
                return await base.SendAsync(request, cancellationToken);
            }

            var policy = await _provider.GetCorsPolicyAsync(request, cancellationToken);
            // Matching here is plain membership in Origins, since this stub's policy has no
            // allow-any-origin setting as the library's does.
            var allowed = policy != null && policy.Origins.Contains(origin);

            if (request.Method == HttpMethod.Options && request.Headers.Contains("Access-Control-Request-Method"))
            {
                var requestedMethod = request.Headers.GetValues("Access-Control-Request-Method").First();
                // Only AllowAnyMethod lets a preflight pass in this stub, while the library also
                // accepts methods listed in the policy.
                if (!allowed || !policy.AllowAnyMethod)
                {
                    return new HttpResponseMessage(HttpStatusCode.BadRequest) { RequestMessage = request };
                }

                var preflight = new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request };
                preflight.Headers.Add("Access-Control-Allow-Origin", origin);
                preflight.Headers.Add("Access-Control-Allow-Methods", requestedMethod);
                if (policy.AllowAnyHeader && request.Headers.TryGetValues("Access-Control-Request-Headers", out var requestedHeaders))
                {
                    preflight.Headers.Add("Access-Control-Allow-Headers", string.Join(",", requestedHeaders));
                }
                preflight.Headers.Add("Vary", "Origin");
                return preflight;
            }

            var response = await base.SendAsync(request, cancellationToken);
            if (allowed)
            {
                response.Headers.Add("Access-Control-Allow-Origin", origin);
                response.Headers.Add("Vary", "Origin");
            }
            return response;
        }
    }
}
