using Microsoft.Extensions.Logging;
using System;

namespace Galvolix.Logging.Loggers
{
    /// <summary>
    /// Hands out one <see cref="FileLogger"/>, set up with the options given, for every category; settings come
    /// from the "Logging:GalvolixLogFile" section (see <see cref="GalvolixLoggingExtensions"/>).
    /// </summary>
    [ProviderAlias("GalvolixLogFile")]
    public class FileLoggerProvider : ILoggerProvider
    {
        private readonly FileLogger _fileLogger = new FileLogger();

        public FileLoggerProvider(FileLoggerOptions options)
        {
            _fileLogger.Setup(options);
        }

        public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName)
        {
            return _fileLogger;
        }

        public void Dispose()
        {
            _fileLogger.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
