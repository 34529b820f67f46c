/*
 * A logger that also exposes its output directory as a read-only string.
 */
using Microsoft.Extensions.Logging;

namespace ORiN3.RemoteEngine.Core.Loggers;

internal interface IAccessLogger : ILogger
{
    string OutputDir { get; }
}
