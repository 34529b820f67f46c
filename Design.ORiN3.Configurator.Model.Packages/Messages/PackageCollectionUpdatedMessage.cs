namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// The package list was collected again.
    /// </summary>
    public class PackageCollectionUpdatedMessage
    {
    }
}
