using Galvolix.CommonUtilities.Crypto;
using Galvolix.Logging.Loggers;
using Microsoft.Extensions.Logging;
using System;
using System.IO;

namespace ORiN3.RemoteEngined.Loggers;

/// <summary>
/// Represents a class that inherits the <see cref="FileLogger"/> class.
/// </summary>
internal class AuditLogger : FileLogger, IAuditLogger
{
    /// <summary>
    /// The directory name to which log files will be output.
    /// Usage: "{OutputDir}/auditlogs/auditlogs.log"
    /// </summary>
    public const string LogsDirName = @"auditlogs";

    /// <summary>
    /// Gets the output directory of logs.
    /// </summary>
    public string OutputDir { get; private set; } = string.Empty;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="defaultOutputDir">The default directory where log files will be output.</param>
    /// <param name="loggingSetting">The logger setting for its target class type.</param>
    public AuditLogger(string defaultOutputDir, LoggingSetting loggingSetting)
    {
        // Encryptor.
        var dataCrypter = new DataCrypter("ORiN3.RemoteEngined", 1000);

        // A null setting falls back to a default LoggingSetting.
        if (loggingSetting == null)
        {
            loggingSetting = new();
        }

        // OutputDir includes the auditlogs subfolder. The base logger receives the parent folder
        // and LogsDirName separately.
        var outputDir = loggingSetting.IsDefaultOutputDir() ? defaultOutputDir : loggingSetting.SafeGetOutputDir();
        OutputDir = Path.Combine(outputDir, LogsDirName);

        base.Setup(new Action<FileLoggerOptions>(options =>
        {
            options.Enabled = loggingSetting.SafeGetEnabled();
            options.LogLevel = loggingSetting.SafeGetLogLevel();
            options.OutputDir = outputDir;
            options.LogsDirName = LogsDirName;
            options.LogByteSizePerFile = loggingSetting.SafeGetLogByteSizeFile();
            options.LogFileCountLimit = loggingSetting.SafeGetLogFileCountLimit();

            // Each message is encrypted before it is written, so the log file holds only
            // ciphertext from DataCrypter.
            options.LogMessageProcessor = (string logMessage) =>
            {
                return dataCrypter.EncryptString(logMessage);
            };
        }));
    }
}
