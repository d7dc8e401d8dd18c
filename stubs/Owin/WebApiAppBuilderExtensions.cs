// Stand-in for Microsoft.AspNet.WebApi.Owin (not served here).
using System.Web.Http;

namespace Owin
{
    public static class WebApiAppBuilderExtensions
    {
        /// <summary>
        /// Requests are answered by Web API's own HttpServer built on this configuration.
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            return builder.Use(new HttpServer(configuration));
        }
    }
}
