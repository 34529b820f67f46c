using System.Reflection;

namespace ORiN3.Configurator;

/// <summary>
/// Properties of the running ORiN3 Configurator.
/// </summary>
internal static class ApplicationProperty
{
    /// <summary>
    /// The version of this application (the assembly version).
    /// Settings, logs and telemetry are kept per major.minor version.
    /// </summary>
    public static System.Version Version { get; } = typeof(ApplicationProperty).Assembly.GetName().Version ?? new System.Version(1, 0, 0, 0);
}
