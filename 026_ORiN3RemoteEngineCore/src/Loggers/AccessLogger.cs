/*
 * Builds a file logger for access logs from a LoggingSetting. If the configured directory is blank
 * or ".", it falls back to the caller's default directory. The logger writes under an "accesslogs"
 * subfolder of that directory, and OutputDir reports that combined path.
 */
using Galvolix.Logging.Loggers;

namespace ORiN3.RemoteEngine.Core.Loggers
{
    internal class AccessLogger : FileLogger, IAccessLogger
    {
        public const string LogsDirName = "accesslogs";

        public AccessLogger(string defaultOutputDir, LoggingSetting loggingSetting)
        {
            var outputDir = loggingSetting.IsDefaultOutputDir() ? defaultOutputDir : loggingSetting.SafeGetOutputDir();

            OutputDir = Path.Combine(outputDir, LogsDirName);

            Setup(options =>
            {
                options.Enabled = loggingSetting.SafeGetEnabled();
                options.LogLevel = loggingSetting.SafeGetLogLevel();

                options.OutputDir = outputDir;
                options.LogsDirName = LogsDirName;

                options.LogByteSizePerFile = loggingSetting.SafeGetLogByteSizeFile();
                options.LogFileCountLimit = loggingSetting.SafeGetLogFileCountLimit();
            });
        }

        public string OutputDir { get; private set; }
    }
}
