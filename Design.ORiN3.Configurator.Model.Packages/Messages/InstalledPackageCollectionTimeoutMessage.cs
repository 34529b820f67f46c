namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// Collecting the installed providers timed out.
    /// </summary>
    public class InstalledPackageCollectionTimeoutMessage
    {
    }
}
