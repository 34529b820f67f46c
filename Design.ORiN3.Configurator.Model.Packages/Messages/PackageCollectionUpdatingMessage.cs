namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// The package list is being collected again.
    /// </summary>
    public class PackageCollectionUpdatingMessage
    {
    }
}
