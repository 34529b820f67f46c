using Galvolix.Logging;

namespace ORiN3.RemoteEngine.Core;

internal static class ExceptionEx
{
    /// <summary>
    /// Writes the exception to the log at error level.
    /// </summary>
    public static void LogError(this Exception exception, string message) => GalvolixLogger.LogError(exception, message);
}
