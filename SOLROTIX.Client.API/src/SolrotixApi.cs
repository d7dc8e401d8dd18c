using System;
using Microsoft.Owin.Hosting;

namespace SOLROTIX.Client.API
{
    public class SolrotixApi
    {
        public static SolrotixClientApiSettings Settings { get; private set;  }
        public static SolrotixApiCallbacks Callbacks { get; private set; }

        /// <summary>
        /// Settings and callbacks are stored before WebApp.Start, because Startup reads them while
        /// building the container.
        /// </summary>
        public static IDisposable Start(SolrotixClientApiSettings settings, SolrotixApiCallbacks callbacks)
        {
            Settings = settings;
            Callbacks = callbacks;

            return WebApp.Start<Startup>("http://127.0.0.1:" + settings.ListenPort);
        }
    }
}
