using Design.ORiN3.RemoteEngine.V1;

namespace Design.ORiN3.Configurator.Model.ORiN3s
{
    /// <summary>
    /// The last known state of the connection to the project's remote engine.
    /// </summary>
    public interface IRemoteEngineConnectionStatus
    {
        bool Connected { get; }

        /// <summary>
        /// Null while not connected.
        /// </summary>
        IRemoteEngineStatus? Status { get; }
    }
}
