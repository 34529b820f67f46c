namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// Some live object was attached or detached.
    /// </summary>
    public class ObjectAttachedChangedMessage
    {
    }
}
