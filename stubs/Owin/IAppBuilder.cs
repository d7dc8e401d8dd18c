// Stand-in for Owin (not served here).
using System.Net.Http;

namespace Owin
{
    /// <summary>
    /// What a Startup's Configuration fills: the handler that answers every request.
    /// </summary>
    public interface IAppBuilder
    {
        IAppBuilder Use(HttpMessageHandler handler);
    }
}
