/*
 * Supplies Web API's CORS handling with one policy, built once in the static constructor, that
 * allows any header and any method but only the single listed origin. Every request gets the same
 * policy object.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Web.Cors;
using System.Web.Http.Cors;

using System.Net.Http;

namespace SOLROTIX.Client.API
{
    public class CorsPolicyProvider : ICorsPolicyProvider
    {
        private static readonly CorsPolicy _corsPolicy;

        static CorsPolicyProvider()
        {
            _corsPolicy = new CorsPolicy
            {
                AllowAnyHeader = true,
                AllowAnyMethod = true
            };
            _corsPolicy.Origins.Add("https://paddock.racing-portal.example");
        }

        public Task<CorsPolicy> GetCorsPolicyAsync(HttpRequestMessage requestMessage, CancellationToken cancellationToken)
        {
            return Task.FromResult(_corsPolicy);
        }
    }
}
