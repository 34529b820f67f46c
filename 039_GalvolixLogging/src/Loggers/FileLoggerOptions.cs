using NLog.Targets;
using System.Text;

namespace Galvolix.Logging.Loggers
{
    /// <summary>
    /// Settings of a <see cref="FileLogger"/>: files go to "{OutputDir}/{LogsDirName}", a file is rotated when it
    /// reaches LogByteSizePerFile bytes and at most LogFileCountLimit rotated files are kept.
    /// </summary>
    public class FileLoggerOptions
    {
        public bool Enabled { get; set; } = true;
        public Microsoft.Extensions.Logging.LogLevel LogLevel { get; set; } = Microsoft.Extensions.Logging.LogLevel.Trace;
        public string OutputDir { get; set; } = ".";
        public string LogsDirName { get; set; } = "logs";
        public int LogByteSizePerFile { get; set; } = 100_000;
        public int LogFileCountLimit { get; set; } = 1000;
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public bool WriteBom { get; set; }
        public bool WriteHeader { get; set; }
        public LineEndingMode LineEnding { get; set; } = LineEndingMode.Default;
        public bool IsAsync { get; set; }
        public LogMessageDelegate? LogMessageProcessor { get; set; }

        /// <summary>
        /// LogLevel as the NLog rule takes it, so calls that go straight to the NLog logger are filtered by the same
        /// level: Critical is Fatal and None turns the file off.
        /// </summary>
        internal NLog.LogLevel InternalLogLevel => LogLevel switch
        {
            Microsoft.Extensions.Logging.LogLevel.Trace => NLog.LogLevel.Trace,
            Microsoft.Extensions.Logging.LogLevel.Debug => NLog.LogLevel.Debug,
            Microsoft.Extensions.Logging.LogLevel.Information => NLog.LogLevel.Info,
            Microsoft.Extensions.Logging.LogLevel.Warning => NLog.LogLevel.Warn,
            Microsoft.Extensions.Logging.LogLevel.Error => NLog.LogLevel.Error,
            Microsoft.Extensions.Logging.LogLevel.Critical => NLog.LogLevel.Fatal,
            _ => NLog.LogLevel.Off,
        };
    }
}
