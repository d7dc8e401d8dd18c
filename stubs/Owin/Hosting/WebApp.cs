// Stand-in for Microsoft.Owin.Hosting (not served here).
using System;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// Creates TStartup, calls its Configuration(IAppBuilder) and listens on url until the
        /// returned object is disposed.
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var builder = new HttpListenerAppBuilder();
            var startup = Activator.CreateInstance<TStartup>();
            var configuration = typeof(TStartup).GetMethod("Configuration", new[] { typeof(global::Owin.IAppBuilder) })
                ?? throw new MissingMethodException(typeof(TStartup).FullName, "Configuration");
            configuration.Invoke(startup, new object[] { builder });

            return builder.Listen(url);
        }
    }
}
