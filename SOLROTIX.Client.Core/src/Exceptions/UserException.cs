using System;

namespace SOLROTIX.Client.Core.Exceptions
{
    /// <summary>
    /// A failure whose message is written for the user and shown as it is.
    /// </summary>
    public class UserException : Exception
    {
        public UserException(string message) : base(message)
        {
        }
    }
}
