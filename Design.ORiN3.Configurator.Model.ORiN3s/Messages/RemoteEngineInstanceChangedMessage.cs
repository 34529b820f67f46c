namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The remote engine answers with a new instance id (it was restarted or replaced).
    /// </summary>
    public class RemoteEngineInstanceChangedMessage
    {
        public RemoteEngineInstanceChangedMessage(string instanceId)
        {
            InstanceId = instanceId;
        }

        public string InstanceId { get; }
    }
}
