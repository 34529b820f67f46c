namespace Design.ORiN3.Configurator.Model.ORiN3s.Messages
{
    /// <summary>
    /// The list of providers the remote engine offers was reloaded.
    /// </summary>
    public class ORiN3ConfigCacheUpdatedMessage
    {
    }
}
