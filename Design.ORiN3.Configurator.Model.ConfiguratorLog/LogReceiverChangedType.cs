namespace Design.ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// What happened to a log receiver.
    /// </summary>
    public enum LogReceiverChangedType
    {
        Created,
        Removed,
        Attached,
        Detached,
    }
}
