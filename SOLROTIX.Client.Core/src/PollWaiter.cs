/*
 * Polls a set of conditions until one holds or a timeout passes.
 */
using System;
using System.Linq;
using System.Threading;

namespace SOLROTIX.Client.Core
{
    public class PollWaiter
    {
        /// <summary>
        /// Returns the first condition, in argument order, that yields true, or null on timeout.
        /// Conditions are checked at least once even with a zero timeout.
        /// </summary>
        public static Func<bool> WaitAny(int timeoutMs, int checkIntervalMs, params Func<bool>[] conditions)
        {
            var stopWatch = new System.Diagnostics.Stopwatch();

            stopWatch.Start();

            do
            {
                var f = conditions.FirstOrDefault(x => x());

                if (f != null)
                {
                    return f;
                }

                Thread.Sleep(checkIntervalMs);
            }
            while (stopWatch.ElapsedMilliseconds < timeoutMs);

            return null;
        }
    }
}
