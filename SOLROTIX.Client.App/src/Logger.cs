/*
 * Sends the app's ILogger calls to one NLog logger named "SOLROTIX", whose only target is
 * client.log in LogFolder. Initialize must run before Current is used, because Current stays null
 * until then. Calling Initialize again replaces both the NLog configuration and Current.
 */
using System;
using System.IO;
using NLog.Config;
using NLog.Targets;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// The app's ILogger over NLog, writing to a file under the app data folder.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// Folder of the log files; the report form packs what it holds.
        /// </summary>
        public static readonly string LogFolder = Path.Combine(Constants.AppDataFolder, "logs");

        private readonly NLog.Logger _logger;

        private Logger(NLog.Logger logger)
        {
            _logger = logger;
        }

        public static ILogger Current { get; private set; }

        public static void Initialize()
        {
            var config = new LoggingConfiguration();
            // Above 5 MiB (5,242,880 bytes) the file is archived, and at most 3 archives are kept.
            // When an exception is logged, its full text is appended on a new line.
            var file = new FileTarget("file")
            {
                FileName = Path.Combine(LogFolder, "client.log"),
                Layout = "${longdate} ${level:uppercase=true} [${threadid}] ${message}${onexception:${newline}${exception:format=tostring}}",
                ArchiveAboveSize = 5 * 1024 * 1024,
                MaxArchiveFiles = 3,
            };
            // Levels Debug through Fatal are written, so Trace messages are dropped.
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, file);
            NLog.LogManager.Configuration = config;

            Current = new Logger(NLog.LogManager.GetLogger("SOLROTIX"));
        }

        public void Debug(string msg)
        {
            _logger.Debug(msg);
        }

        public void Info(string msg)
        {
            _logger.Info(msg);
        }

        public void Error(string msg, Exception exception = null)
        {
            // NLog takes the exception first. A null exception logs only the message.
            _logger.Error(exception, msg);
        }
    }
}
