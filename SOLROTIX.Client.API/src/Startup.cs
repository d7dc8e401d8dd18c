/*
 * Builds the request pipeline: attribute routes, camel-case indented JSON, a Unity container that
 * builds controllers, and the fixed CORS policy.
 */
using Owin;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Cors;
using Unity;

namespace SOLROTIX.Client.API
{
    public class  Startup
    {
        // This code configures Web API. The Startup class is specified as a type
        // parameter in the WebApp.Start method.
        public void Configuration(IAppBuilder appBuilder)
        {
            // Reads SolrotixApi.Settings and Callbacks, which Start sets first.
            HttpConfiguration config = new HttpConfiguration();

            // Required for the Route attributes on MainController; without it those routes never
            // match.
            config.MapHttpAttributeRoutes();

            JsonMediaTypeFormatter jsonFormatter = config.Formatters.JsonFormatter;
            // Replacing the serializer settings makes output property names camelCase; a property
            // named SteamId, for example, is written as steamId.
            jsonFormatter.SerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver
                {
                    NamingStrategy = new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy()
                },
                Formatting = Newtonsoft.Json.Formatting.Indented
            };

            // Controllers are created through this resolver, so MainController's constructor
            // arguments come from the container.
            var container = CreateContainer();
            config.DependencyResolver = new UnityDependencyResolver(container);

            config.EnableCors(new CorsPolicyProvider());

            appBuilder.UseWebApi(config);
        }

        /// <summary>
        /// Registers the two static instances so that Unity can build MainController through its
        /// constructor and every controller shares the same objects.
        /// </summary>
        public IUnityContainer CreateContainer()
        {
            var container = new Unity.UnityContainer();
            container.RegisterInstance(SolrotixApi.Settings);
            container.RegisterInstance(SolrotixApi.Callbacks);

            return container;
        }
    }
}
