/*
 * Extension helpers for inspecting exceptions: FindInner walks the InnerException chain for a
 * given exception type, and IsDiskFull tests an IOException's HResult against the two Windows
 * disk-full codes.
 */
using System;
using System.IO;

namespace SOLROTIX.Client.Core
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception itself is tested first, so a top-level match is returned as is; null means
        /// no link in the chain matched.
        /// </summary>
        public static T FindInner<T>(this Exception exception) where T : Exception
        {
            if (exception is T result)
            {
                return result;
            }

            if (exception.InnerException != null)
            {
                return exception.InnerException.FindInner<T>();
            }

            return null;
        }
        public static bool IsDiskFull(this IOException ex)
        {
            // Windows:
            //  - ERROR_DISK_FULL (0x80070070): "There is not enough space on the disk."
            //  - ERROR_HANDLE_DISK_FULL (0x80070027)
            return ex.HResult == unchecked((int)0x80070070) || ex.HResult == unchecked((int)0x80070027);
        }
    }
}
