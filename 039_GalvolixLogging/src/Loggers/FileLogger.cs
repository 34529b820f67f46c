/*
 * Adapts Microsoft.Extensions.Logging calls onto NLog: Log checks the level against the options,
 * formats the message and forwards it to the level method of the same name, each of which writes
 * through InternalLogger. Setup builds that logger from FileLoggerOptions by giving a private
 * LogFactory a single rule that sends every logger name to a GalvolixFileTarget, optionally behind
 * an AsyncTargetWrapper. If Setup has not run, logging is disabled or the log directory cannot be
 * used, the logger discards what it is given. Handlers registered on the current AppDomain write a
 * last line and shut the factory down on crash, unload or exit, and Dispose removes them again.
 */
using System;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Targets;
using NLog.Targets.Wrappers;
using NLog.Config;
using System.IO;
using Microsoft.Extensions.Configuration;
using Galvolix.CommonUtilities.IO;

namespace Galvolix.Logging.Loggers
{
    /// <summary>
    /// ILogger that writes through a private NLog LogFactory to GalvolixFileTarget. Until Setup is
    /// called, and whenever setup fails, log calls go to a null logger.
    /// </summary>
    public class FileLogger : Microsoft.Extensions.Logging.ILogger, IDisposable
    {
        /// <summary>
        /// Stays null until a Setup overload runs, and is replaced each time one does.
        /// </summary>
        private Logger? _logger;
        /// <summary>
        /// Fills the field with a discarding logger on first use before Setup, so the level methods
        /// never see null.
        /// </summary>
        private Logger InternalLogger => _logger ??= _logFactory.CreateNullLogger();
        /// <summary>
        /// NLog does not shut this factory down by itself; the AppDomain handlers and Dispose call
        /// Shutdown instead.
        /// </summary>
        private readonly LogFactory _logFactory = new LogFactory() { AutoShutdown = false };
        /// <summary>
        /// One layout instance is built per FileLogger and reused by every target it creates.
        /// </summary>
        private readonly NLog.Layouts.Layout _logContentLayout = LayoutCreator.CreateLogContentLayout();
        
        /// <summary>
        /// The defaults apply until Setup is called with other options or a configuring action.
        /// </summary>
        private FileLoggerOptions _options = new FileLoggerOptions();
        private bool _disposedValue;

        /// <summary>
        /// These subscriptions keep the instance reachable from the AppDomain until Dispose removes
        /// them.
        /// </summary>
        public FileLogger()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
            AppDomain.CurrentDomain.DomainUnload += OnDomainUnload;
        }

        public void Setup()
        {
            // A freshly built options object never equals the current reference, so this always
            // rebuilds the logger with default options.
            Setup(new FileLoggerOptions());
        }
        public void Setup(FileLoggerOptions options)
        {
            // Compares references, so passing the instance already held does nothing, even if its
            // properties were changed in between.
            if (_options != options)
            {
                _options = options;
                // The cast selects the action overload; with null it just rebuilds from the
                // options stored above.
                Setup((Action<FileLoggerOptions>?)null);
            }
        }
        /// <summary>
        /// The action edits the stored options in place, and the logger is rebuilt even when the
        /// action is null.
        /// </summary>
        public void Setup(Action<FileLoggerOptions>? setup)
        {
            if (setup != null)
                setup.Invoke(_options);

            _logger = CreateInternalLogger(_options);
        }

        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            // The formatter only runs for enabled levels, so disabled calls pay no formatting
            // cost.
            var message = formatter.Invoke(state, exception);
            // LogLevel.None, or any value not listed, falls through and nothing is written.
            switch (logLevel)
            {
                case Microsoft.Extensions.Logging.LogLevel.Trace:
                    Trace(exception, message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    Debug(exception, message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Information:
                    Info(exception, message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    Warn(exception, message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Error:
                    Error(exception, message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Critical:
                    Fatal(exception, message);
                    break;
            }
        }
        /// <summary>
        /// Uses the enum order Trace 0 up to Critical 5 and None 6: with options at Warning (3),
        /// Error (4) passes and Information (2) does not.
        /// </summary>
        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            if (logLevel == Microsoft.Extensions.Logging.LogLevel.None)
            {
                // None is enabled only when the options themselves are set to None.
                return logLevel == _options.LogLevel;
            }
            return _options.LogLevel <= logLevel;
        }
        /// <summary>
        /// Scopes are not supported; callers get null and no scope data reaches the output.
        /// </summary>
        public IDisposable? BeginScope<TState>(TState state)
        {
            return null;
        }

        /// <summary>
        /// These level helpers skip IsEnabled and write straight to InternalLogger, so only the
        /// NLog rule's InternalLogLevel filters them.
        /// </summary>
        public void Trace<T>(T value)
        {
            InternalLogger.Trace(value);
        }
        public void Trace(string message, params object?[] args)
        {
            InternalLogger.Trace(message, args);
        }
        public void Trace(Exception exception, string message, params object?[] args)
        {
            InternalLogger.Trace(exception, message, args);
        }

        public void Debug<T>(T value)
        {
            InternalLogger.Debug(value);
        }
        public void Debug(string message, params object?[] args)
        {
            InternalLogger.Debug(message, args);
        }
        public void Debug(Exception exception, string message, params object?[] args)
        {
            InternalLogger.Debug(exception, message, args);
        }

        public void Info<T>(T value)
        {
            InternalLogger.Info(value);
        }
        public void Info(string message, params object?[] args)
        {
            InternalLogger.Info(message, args);
        }
        public void Info(Exception exception, string message, params object?[] args)
        {
            InternalLogger.Info(exception, message, args);
        }

        public void Warn<T>(T value)
        {
            InternalLogger.Warn(value);
        }
        public void Warn(string message, params object?[] args)
        {
            InternalLogger.Warn(message, args);
        }
        public void Warn(Exception exception, string message, params object?[] args)
        {
            InternalLogger.Warn(exception, message, args);
        }

        public void Error<T>(T value)
        {
            InternalLogger.Error(value);
        }
        public void Error(string message, params object?[]? args)
        {
            InternalLogger.Error(message, args);
        }
        public void Error(Exception exception, string message, params object?[]? args)
        {
            InternalLogger.Error(exception, message, args);
        }

        public void Fatal<T>(T value)
        {
            InternalLogger.Fatal(value);
        }
        public void Fatal(string message, params object?[]? args)
        {
            InternalLogger.Fatal(message, args);
        }
        public void Fatal(Exception exception, string message, params object?[]? args)
        {
            InternalLogger.Fatal(exception, message, args);
        }

        /// <summary>
        /// Closing the factory closes its targets, which for GalvolixFileTarget archives the open
        /// file.
        /// </summary>
        internal void Shutdown()
        {
            _logFactory.Shutdown();
        }

        /// <summary>
        /// Each handler logs a final line before shutting down, and swallows any error so it cannot
        /// throw out of an AppDomain event.
        /// </summary>
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // The as cast gives null when the thrown object is not an Exception.
                Fatal(e.ExceptionObject as Exception, "Unhandled exception occurred.");
                _logFactory.Shutdown();
            }
            catch { }
        }
        private void OnDomainUnload(object? sender, EventArgs e)
        {
            try
            {
                Info("Domain unloaded.");
                _logFactory.Shutdown();
            }
            catch { }
        }
        private void OnProcessExit(object? sender, EventArgs e)
        {
            try
            {
                Info("Process exited.");
                _logFactory.Shutdown();
            }
            catch { }
        }

        /// <summary>
        /// Returns a discarding logger when logging is disabled, when the path is a network path or
        /// when the directory cannot be created; otherwise it installs a new configuration.
        /// </summary>
        private Logger CreateInternalLogger(FileLoggerOptions options)
        {
            if (!options.Enabled)
                return _logFactory.CreateNullLogger();

            // The logger name is a random GUID; the rule's "*" pattern matches it whatever it is.
            var guid = Guid.NewGuid();
            var path = Path.Combine(options.OutputDir, options.LogsDirName);

            // The network check runs first, so a directory is never created on a network path.
            if (PathUtil.IsNetworkPath(path) || !GalvolixFileTarget.TryCreateDirectory(path))
            {
                return _logFactory.CreateNullLogger();
            }

            // Both target names are random GUIDs, so each rebuild registers targets under fresh
            // names.
            var galvolixTarget = new GalvolixFileTarget()
            {
                Name = Guid.NewGuid().ToString(),
                OutputDirectory = path,
                Layout = _logContentLayout,
                ArchiveAboveSize = options.LogByteSizePerFile,
                MaxArchiveFiles = options.LogFileCountLimit,
                Encoding = options.Encoding,
                WriteBom = options.WriteBom,
                WriteHeader = options.WriteHeader,
                LineEnding = options.LineEnding,
                LogMessageProcessor = options.LogMessageProcessor,
            };

            var config = new LoggingConfiguration();
            Target ruleTarget = galvolixTarget;
            // With IsAsync set, writes are queued by the wrapper and reach the file target off the
            // caller's thread.
            if (options.IsAsync)
            {
                var asyncTarget = new AsyncTargetWrapper()
                {
                    Name = Guid.NewGuid().ToString(),
                    WrappedTarget = galvolixTarget,
                };

                config.AddTarget(asyncTarget);
                ruleTarget = asyncTarget;
            }
            else
            {
                config.AddTarget(galvolixTarget);
            }
            // The rule points at the async wrapper when one is used, otherwise at the file target.
            config.AddRule(new LoggingRule("*", options.InternalLogLevel, ruleTarget));

            // Assigning the configuration replaces whatever a previous Setup installed on this
            // factory.
            _logFactory.Configuration = config;
            return _logFactory.GetLogger(guid.ToString());
        }

        /// <summary>
        /// Shutdown and Dispose are wrapped separately, so a failure in one does not skip the other
        /// or the unsubscribing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    try { _logFactory.Shutdown(); }
                    catch { }

                    try { _logFactory.Dispose(); }
                    catch { }

                    // Removing the handlers lets the AppDomain release this instance and stops
                    // them from logging through a disposed factory.
                    AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
                    AppDomain.CurrentDomain.DomainUnload -= OnDomainUnload;
                    AppDomain.CurrentDomain.ProcessExit -= OnProcessExit;
                }
                _disposedValue = true;
            }
        }

        ~FileLogger()
        {
            // On the finalizer path only the flag is set; the factory and event handlers are left
            // as they are.
            Dispose(disposing: false);
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            // Finalization is suppressed because everything has already been released.
            GC.SuppressFinalize(this);
        }
    }
}
