// Stand-in for Microsoft.AspNet.WebApi.Cors (not served here).
namespace System.Web.Http.Cors
{
    public static class CorsHttpConfigurationExtensions
    {
        /// <summary>
        /// A null configuration fails with NullReferenceException in this stub, where the library
        /// throws ArgumentNullException.
        /// </summary>
        public static void EnableCors(this HttpConfiguration configuration, ICorsPolicyProvider provider)
        {
            configuration.MessageHandlers.Add(new CorsMessageHandler(provider));
        }
    }
}
