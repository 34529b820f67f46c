namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The connection to the remote engine was made or lost.
    /// </summary>
    public class RemoteEngineConnectionStatusChangedMessage
    {
        public RemoteEngineConnectionStatusChangedMessage(bool connected, string instanceId)
        {
            Connected = connected;
            InstanceId = instanceId;
        }

        public bool Connected { get; }

        /// <summary>
        /// The engine's instance id; empty when not connected.
        /// </summary>
        public string InstanceId { get; }
    }
}
