namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// The list of package feeds in the settings file changed.
    /// </summary>
    public class PackageSourcesChangedMessage
    {
    }
}
