namespace ORiN3.RemoteEngine.Core;

/// <summary>
/// Information about this running instance of the remote engine core.
/// </summary>
internal static class InstanceInformation
{
    /// <summary>
    /// Identifies this process; a new value is made each time the core starts.
    /// </summary>
    public static Guid InstanceId { get; } = Guid.NewGuid();
}
