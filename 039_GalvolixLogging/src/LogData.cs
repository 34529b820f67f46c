/*
 * Queue entry built by Enqueue; its UTC timestamp is taken when the record is created.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Galvolix.Logging;

internal record LogData : ILogData
{
    public DateTime CreatedDateTime { get; } = DateTime.UtcNow;
    public LogLevel LogLevel { get; set; }
    public string Message { get; set; } = string.Empty;

    public Exception? Exception { get; set; }
}
