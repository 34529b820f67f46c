/*
 * Static logging front end that sends each entry to up to three sinks: an in-memory queue drained
 * by WaitForDequeue, a FileLogger, and a replaceable ILogger that starts as NullLogger. Every Log
 * overload holds one shared lock while it calls Enqueue, WriteToFile and SendToLogger in that
 * order, so the sinks receive entries in the same sequence. The many LogX methods only fix the
 * level and forward to Log. MethodCallLogger brackets a method with called, failed and finished
 * entries, named after the class and method that CreateMethodLogger takes from the call stack or
 * the caller.
 */
using Galvolix.Logging.Loggers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Galvolix.Logging;

public static class GalvolixLogger
{
    /// <summary>
    /// Serializes whole entries across the three sinks and guards swaps of the logger, the
    /// formatter and the file setup, so a swap cannot land halfway through an entry.
    /// </summary>
    private static readonly object _lockObject = new();
    private static readonly FileLogger _fileLogger = new();

    /// <summary>
    /// Filled only while QueuingLogEnabled is true and the entry passes the SetLogLevel threshold.
    /// </summary>
    private static readonly ConcurrentQueue<ILogData> _logQueue = new();

    /// <summary>
    /// Null until SetDefaultFormatter is called; the CreateMethodLogger overloads then fall back to
    /// a formatter that returns the message and ignores the exception.
    /// </summary>
    private static Func<string, Exception?, string>? _defaultFormatter;
    /// <summary>
    /// NullLogger reports every level as disabled, so until SetLogger runs, SendToLogger writes
    /// nothing and MethodCallLogger produces no entries in any sink.
    /// </summary>
    private static ILogger _logger = NullLogger.Instance;
    /// <summary>
    /// Set by Enqueue after each item and reset by WaitForDequeue, which waits on it only while the
    /// queue is empty.
    /// </summary>
    private static readonly ManualResetEventSlim _logQueueWaitHandle = new ManualResetEventSlim(false);
    /// <summary>
    /// None, the default, turns off the queue and the Func-based overloads; the plain string
    /// overloads still reach the file and the ILogger.
    /// </summary>
    private static LogLevel _settingLogLevel = LogLevel.None;
    internal static bool QueuingLogEnabled { get; set; } = false;
    public static void SetLogLevel(LogLevel logLevel)
    {
        // A plain field write outside the lock; Enqueue and IsEnabled read it without locking.
        _settingLogLevel = logLevel;
    }

    public static LogLevel GetLogLevel()
    {
        return _settingLogLevel;
    }

    public static void SetLogger(ILogger logger)
    {
        lock (_lockObject)
        {
            // Taking the lock means an entry already being written finishes against the old
            // logger.
            _logger = logger;
        }
    }

    public static void SetFileLogger()
    {
        lock (_lockObject)
        {
            // Log also holds this lock, so file setup cannot interleave with a write made through
            // this class.
            _fileLogger.Setup();
        }
    }

    public static void SetFileLogger(Action<FileLoggerOptions> setup)
    {
        lock (_lockObject)
        {
            _fileLogger.Setup(setup);
        }
    }

    public static void SetDefaultFormatter(Func<string, Exception?, string> formatter)
    {
        lock (_lockObject)
        {
            _defaultFormatter = formatter;
        }
    }

    /// <summary>
    /// Names the calling class and method from the call stack. In an async method or a lambda the frame belongs to
    /// compiler-generated code ("&lt;Method&gt;d__5", "&lt;Method&gt;b__0_0"), so the names are taken from the
    /// enclosing class and the name in angle brackets.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static MethodCallLogger CreateMethodLogger()
    {
        // Frame 1 is the caller; NoInlining keeps this method in its own frame so that index does
        // not skip a level.
        var method = new System.Diagnostics.StackFrame(1, false).GetMethod();
        var type = method?.DeclaringType;
        // A lambda body such as "<Run>b__0_0" becomes "Run"; an ordinary name such as "MoveNext"
        // is kept until the loop replaces it.
        var methodName = UnwrapGeneratedName(method?.Name ?? string.Empty);
        // Walks out of compiler-generated nested types. In an async method Run of class Worker,
        // the frame is MoveNext on "<Run>d__5" nested in Worker; that name unwraps to "Run", so
        // methodName becomes "Run", and the loop stops at Worker.
        while (type != null && type.DeclaringType != null && type.IsDefined(typeof(CompilerGeneratedAttribute), false))
        {
            // Closure types such as "<>c" unwrap to themselves, so they leave the name found for
            // the lambda unchanged.
            if (UnwrapGeneratedName(type.Name) != type.Name)
                methodName = UnwrapGeneratedName(type.Name);
            type = type.DeclaringType;
        }
        // If the frame has no method or type, empty strings are used instead.
        return CreateMethodLogger(type?.Name ?? string.Empty, methodName);
    }

    public static MethodCallLogger CreateMethodLogger<T>([CallerMemberName] string methodName = "")
    {
        // The class name is the short type name of T, and the compiler supplies the calling
        // member's name.
        return CreateMethodLogger(typeof(T).Name, methodName);
    }

    /// <summary>
    /// "&lt;Method&gt;d__5" gives "Method"; nested names such as "&lt;&lt;Main&gt;$&gt;d__0" are unwrapped to the
    /// innermost one. Other names are returned as they are.
    /// </summary>
    private static string UnwrapGeneratedName(string name)
    {
        if (!name.StartsWith('<'))
            return name;

        // Tracks bracket nesting and stops at the '>' that closes the first '<'. For "<Run>d__5",
        // depth returns to 0 at index 4, and name[1..4] is "Run".
        var depth = 0;
        for (var i = 0; i < name.Length; i++)
        {
            depth += name[i] == '<' ? 1 : name[i] == '>' ? -1 : 0;
            if (depth == 0)
                return i > 1 ? UnwrapGeneratedName(name[1..i]) : name;
        }
        return name;
    }

    public static MethodCallLogger CreateMethodLogger(string className, [CallerMemberName] string methodName = "")
    {
        Func<string, Exception?, string> formatter;
        lock (_lockObject)
        {
            // Takes the formatter once, so a later SetDefaultFormatter call does not change
            // loggers that already exist.
            formatter = _defaultFormatter ?? ((message, _) => message);
        }
        return CreateMethodLogger(formatter, className, methodName);
    }

    public static MethodCallLogger CreateMethodLogger(EventId id, string className, [CallerMemberName] string methodName = "")
    {
        Func<string, Exception?, string> formatter;
        lock (_lockObject)
        {
            formatter = _defaultFormatter ?? ((message, _) => message);
        }
        return CreateMethodLogger(formatter, id, className, methodName);
    }

    public static MethodCallLogger CreateMethodLogger(Func<string, Exception?, string> formatter, string className, [CallerMemberName] string methodName = "")
    {
        // Without an event id, the default EventId is used.
        return CreateMethodLogger(formatter, id: default, className, methodName);
    }

    public static MethodCallLogger CreateMethodLogger(Func<string, Exception?, string> formatter, EventId id, string className, [CallerMemberName] string methodName = "")
    {
        return new MethodCallLogger(id, className, methodName, formatter);
    }

    /// <summary>
    /// Each LogX overload fixes the level and forwards to the matching Log overload, so it shares
    /// that overload's lock and sinks.
    /// </summary>
    public static void LogDebug(EventId eventId, Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Debug, eventId, exception, message, args);

    public static void LogDebug(EventId eventId, string message, params object?[] args)
        => Log(LogLevel.Debug, eventId, message, args);

    public static void LogDebug(Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Debug, exception, message, args);

    public static void LogDebug(string message, params object?[] args)
        => Log(LogLevel.Debug, message, args);

    public static void LogTrace(EventId eventId, Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Trace, eventId, exception, message, args);

    public static void LogTrace(EventId eventId, string message, params object?[] args)
        => Log(LogLevel.Trace, eventId, message, args);

    public static void LogTrace(Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Trace, exception, message, args);

    public static void LogTrace(string message, params object?[] args)
        => Log(LogLevel.Trace, message, args);

    public static void LogInformation(EventId eventId, Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Information, eventId, exception, message, args);

    public static void LogInformation(EventId eventId, string message, params object?[] args)
        => Log(LogLevel.Information, eventId, message, args);

    public static void LogInformation(Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Information, exception, message, args);

    public static void LogInformation(string message, params object?[] args)
        => Log(LogLevel.Information, message, args);

    public static void LogWarning(EventId eventId, Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Warning, eventId, exception, message, args);

    public static void LogWarning(EventId eventId, string message, params object?[] args)
        => Log(LogLevel.Warning, eventId, message, args);

    public static void LogWarning(Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Warning, exception, message, args);

    public static void LogWarning(string message, params object?[] args)
        => Log(LogLevel.Warning, message, args);

    public static void LogError(EventId eventId, Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Error, eventId, exception, message, args);

    public static void LogError(EventId eventId, string message, params object?[] args)
        => Log(LogLevel.Error, eventId, message, args);

    public static void LogError(Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Error, exception, message, args);

    public static void LogError(string message, params object?[] args)
        => Log(LogLevel.Error, message, args);

    public static void LogCritical(EventId eventId, Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Critical, eventId, exception, message, args);

    public static void LogCritical(EventId eventId, string message, params object?[] args)
        => Log(LogLevel.Critical, eventId, message, args);

    public static void LogCritical(Exception? exception, string message, params object?[] args)
        => Log(LogLevel.Critical, exception, message, args);

    public static void LogCritical(string message, params object?[] args)
        => Log(LogLevel.Critical, message, args);

    public static void LogTrace(Func<string> logGetter, params object?[] args)
    {
        // Checks the SetLogLevel threshold before building the message, so the getter runs only
        // when the level is enabled.
        if (!IsEnabled(LogLevel.Trace))
        {
            return;
        }
        // The text from the getter is still used as a format string with args.
        LogTrace(logGetter.Invoke(), args);
    }

    public static void LogTrace(Exception? exception, Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Trace))
        {
            return;
        }
        LogTrace(exception, logGetter.Invoke(), args);
    }

    public static void LogDebug(Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Debug))
        {
            return;
        }
        LogDebug(logGetter.Invoke(), args);
    }

    public static void LogDebug(Exception? exception, Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Debug))
        {
            return;
        }
        LogDebug(exception, logGetter.Invoke(), args);
    }

    public static void LogInformation(Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Information))
        {
            return;
        }
        LogInformation(logGetter.Invoke(), args);
    }

    public static void LogInformation(Exception? exception, Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Information))
        {
            return;
        }
        LogInformation(exception, logGetter.Invoke(), args);
    }

    public static void LogWarning(Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Warning))
        {
            return;
        }
        LogWarning(logGetter.Invoke(), args);
    }

    public static void LogWarning(Exception? exception, Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Warning))
        {
            return;
        }
        LogWarning(exception, logGetter.Invoke(), args);
    }

    public static void LogError(Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Error))
        {
            return;
        }
        LogError(logGetter.Invoke(), args);
    }

    public static void LogError(Exception? exception, Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Error))
        {
            return;
        }
        LogError(exception, logGetter.Invoke(), args);
    }

    public static void LogCritical(Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Critical))
        {
            return;
        }
        LogCritical(logGetter.Invoke(), args);
    }

    public static void LogCritical(Exception? exception, Func<string> logGetter, params object?[] args)
    {
        if (!IsEnabled(LogLevel.Critical))
        {
            return;
        }
        LogCritical(exception, logGetter.Invoke(), args);
    }

    /// <summary>
    /// Its constructor writes "Class.Method called.", LogException writes "failed.", and Dispose
    /// writes "finished.". All go through the formatter overload of Log, so they also reach the
    /// queue and the file.
    /// </summary>
    public struct MethodCallLogger : IDisposable
    {
        private readonly EventId _id;
        private readonly string _className;
        private readonly string _methodName;
        private readonly Func<string, Exception?, string> _formatter;

        internal MethodCallLogger(EventId id, string className, string methodName, Func<string, Exception?, string> formatter)
        {
            _id = id;
            // Null names become empty so the concatenated messages never contain a null part.
            _className = className ?? string.Empty;
            _methodName = methodName ?? string.Empty;
            _formatter = formatter;

            // Checks the current ILogger rather than SetLogLevel; with the default NullLogger this
            // check fails, so no entry reaches any sink.
            if (_logger.IsEnabled(LogLevel.Trace))
            {
                Log(LogLevel.Trace, _id, _formatter, exception: null, _className + "." + _methodName + " called.");
            }
        }

        public void LogException(Exception exception)
        {
            if (_logger.IsEnabled(LogLevel.Trace))
            {
                // The Trace entry has no exception so the trace stays a short line; the Error
                // entry below carries it.
                Log(LogLevel.Trace, _id, _formatter, exception: null, message: _className + "." + _methodName + " failed."); ;
            }

            if (_logger.IsEnabled(LogLevel.Error))
            {
                Log(LogLevel.Error, _id, _formatter, exception, _className + "." + _methodName + " failed."); ;
            }
        }

        public void Dispose()
        {
            // Dispose only logs, so a copy of this struct disposed twice writes "finished." twice.
            if (_logger.IsEnabled(LogLevel.Trace))
            {
                Log(LogLevel.Trace, _id, _formatter, exception: null, message: _className + "." + _methodName + " finished."); ;
            }
        }
    }

    /// <summary>
    /// True when logLevel is at or above the threshold. With the threshold at Warning, Error passes
    /// and Debug fails; with None, nothing passes.
    /// </summary>
    private static bool IsEnabled(LogLevel logLevel) =>
        _settingLogLevel != LogLevel.None && !(_settingLogLevel > logLevel);

    public static void Log(LogLevel logLevel, string message, params object?[] args)
    {
        lock (_lockObject)
        {
            // The order queue, then file, then ILogger holds for every Log overload, all under the
            // same lock.
            Enqueue(logLevel, null, message, args);
            WriteToFile(logLevel, null, message, args);
            SendToLogger(logLevel, eventId: default, _defaultFormatter, null, message, args);
        }
    }

    public static void Log(LogLevel logLevel, EventId eventId, string message, params object?[] args)
    {
        lock (_lockObject)
        {
            Enqueue(logLevel, null, message, args);
            WriteToFile(logLevel, null, message, args);
            SendToLogger(logLevel, eventId, _defaultFormatter, exception: null, message, args);
        }
    }

    public static void Log(LogLevel logLevel, Exception? exception, string message, params object?[] args)
    {
        lock (_lockObject)
        {
            Enqueue(logLevel, exception, message, args);
            WriteToFile(logLevel, exception, message, args);
            SendToLogger(logLevel, eventId: default, _defaultFormatter, exception, message, args);
        }
    }

    public static void Log(LogLevel logLevel, EventId eventId, Exception? exception, string message, params object?[] args)
    {
        lock (_lockObject)
        {
            Enqueue(logLevel, exception, message, args);
            WriteToFile(logLevel, exception, message, args);
            SendToLogger(logLevel, eventId, _defaultFormatter, exception, message, args);
        }
    }

    /// <summary>
    /// Uses the formatter given by the caller instead of _defaultFormatter; null sends the entry
    /// through the formatter-less path.
    /// </summary>
    public static void Log(LogLevel logLevel, EventId eventId, Func<string, Exception?, string>? formatter, Exception? exception, string message, params object?[] args)
    {
        lock (_lockObject)
        {
            Enqueue(logLevel, exception, message, args);
            WriteToFile(logLevel, exception, message, args);
            SendToLogger(logLevel, eventId, formatter, exception, message, args);
        }
    }

    private static void SendToLogger(LogLevel logLevel, EventId? eventId, Func<string, Exception?, string>? formatter, Exception? exception, string message, params object?[] args)
    {
        // The ILogger's own filter applies here; the SetLogLevel threshold does not.
        if (!_logger.IsEnabled(logLevel))
        {
            return;
        }

        // Placeholders are filled before the ILogger is called, so it receives finished text.
        var formattedMessage = SafeStringFormat(message, args);

        if (formatter != null)
        {
            // The formatter gets the already formatted text as its state, together with the
            // exception.
            _logger.Log(logLevel, eventId ?? default, formattedMessage, exception, formatter);
            return;
        }

        _logger.Log(logLevel, eventId ?? default, exception, formattedMessage); ;
    }

    private static void WriteToFile(LogLevel logLevel, Exception? exception, string message, params object?[] args)
    {
        // FileLogger names its levels Info, Warn and Fatal; None and any unknown level are not
        // written to the file.
        switch(logLevel)
        {
            case LogLevel.Trace:
                _fileLogger.Trace(exception, message, args);
                break;
            case LogLevel.Debug:
                _fileLogger.Debug(exception, message, args);
                break;
            case LogLevel.Information:
                _fileLogger.Info(exception, message, args);
                break;
            case LogLevel.Warning:
                _fileLogger.Warn(exception, message, args);
                break;
            case LogLevel.Error:
                _fileLogger.Error(exception, message, args);
                break;
            case LogLevel.Critical:
                _fileLogger.Fatal(exception, message, args);
                break;
            default:
                break;
        }
    }

    private static string SafeStringFormat(string message, params object?[] args)
    {
        try
        {
            // With no args, the message is returned without formatting, so braces in it stay as
            // they are; a null message becomes empty.
            if (args.Length < 1 || message == null)
            {
                return message ?? string.Empty;
            }
            else
            {
                // "Count {0}" with [5] gives "Count 5"; "Count {1}" with [5] throws, and the catch
                // returns "Count {1}".
                return string.Format(message, args);
            }
        }
        catch 
        {
            // Any failure, including a null args array, returns the original text instead of
            // throwing.
            return message;
        }
    }

    private static void Enqueue(LogLevel logLevel, Exception? exception, string message, params object?[] args)
    {
        // Uses the same threshold test as IsEnabled, with QueuingLogEnabled checked first.
        if (!QueuingLogEnabled || _settingLogLevel == LogLevel.None || logLevel < _settingLogLevel)
        {
            return;
        }

        // Only the level and the formatted text are set; CreatedDateTime is set by LogData when
        // the record is created.
        _logQueue.Enqueue(new LogData
        {
            LogLevel = logLevel,
            Message = SafeStringFormat(message, args)
        });

        // Set after the item is added, so a woken reader always finds something to dequeue.
        _logQueueWaitHandle.Set();
    }

    /// <summary>
    /// Blocks until an entry is available or the token is cancelled, in which case Wait throws
    /// OperationCanceledException.
    /// </summary>
    internal static ILogData WaitForDequeue(CancellationToken cancellationToken)
    {
        try
        {
            ILogData data;
            // Each call tries the queue before it waits, so entries left after the Reset below are
            // still picked up by the next call.
            while (!_logQueue.TryDequeue(out data))
            {
                // If a Set arrives between a failed TryDequeue and this wait, the handle is
                // already signaled and the wait returns at once.
                _logQueueWaitHandle.Wait(cancellationToken);
            }
            return data;
        }
        finally
        {
            // Runs on both success and cancellation, so the next call sees a clear handle unless
            // Enqueue sets it again.
            _logQueueWaitHandle.Reset();
        }
    }

}
