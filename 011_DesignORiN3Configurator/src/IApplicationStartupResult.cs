using System.Collections.Generic;

namespace Design.ORiN3.Configurator
{
    /// <summary>
    /// Severity of a message gathered during application startup.
    /// </summary>
    public enum ApplicationStartupMessageLevel
    {
        Information,
        Warning,
        Error,
    }

    /// <summary>
    /// A message gathered during application startup, shown once the main window is up.
    /// </summary>
    public interface IApplicationStartupMessage
    {
        string Message { get; }
        ApplicationStartupMessageLevel Level { get; }
    }

    /// <summary>
    /// The messages gathered during application startup.
    /// </summary>
    public interface IApplicationStartupResult
    {
        IReadOnlyList<IApplicationStartupMessage> Messages { get; }
        void AddMessage(string message, ApplicationStartupMessageLevel level);
    }
}
