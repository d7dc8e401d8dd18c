using System;

namespace SOLROTIX.Client.Core
{
    /// <summary>
    /// Logging abstraction; only Error takes an exception with the message, and it may be left out.
    /// </summary>
    public interface ILogger
    {
        void Debug(string msg);

        void Info(string msg);

        void Error(string msg, Exception exception = null);
    }
}
