using Microsoft.Extensions.Logging;
using System;

namespace Galvolix.Logging;

/// <summary>
/// One log entry as the queue and the log stream carry it: when it was made (UTC), its level and its text.
/// </summary>
public interface ILogData
{
    DateTime CreatedDateTime { get; }
    LogLevel LogLevel { get; }
    string Message { get; }
}
