namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// Collecting the packages of the feed timed out.
    /// </summary>
    public class PublishedPackageCollectionTimeoutMessage
    {
    }
}
