using System.Runtime.InteropServices;

namespace Design.ORiN3.RemoteEngine.V1
{
    /// <summary>
    /// The state of a remote engine and of the machine it runs on.
    /// </summary>
    public interface IRemoteEngineStatus
    {
        int Status { get; }

        string Host { get; }

        string[] Addresses { get; }

        string Version { get; }

        OSPlatform OSPlatform { get; }

        string OSDescription { get; }

        /// <summary>
        /// Changes whenever the engine restarts.
        /// </summary>
        string InstanceId { get; }

        int RunningProviderCount { get; }
    }
}
