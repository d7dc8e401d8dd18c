/*
 * Holds the process-wide ILogger that the controller logs through; assign it before requests
 * arrive.
 */
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.API
{
    public class Logger
    {
        public static ILogger Current { get; set; }
    }
}
