using Design.ORiN3.Configurator.Model.ORiN3s;

namespace ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// The providers installed on (or attached to) the remote engine, as last collected.
    /// </summary>
    internal class InstalledProviderCollection : List<IAvailableProviderData>, IInstalledProviderCollection
    {
    }
}
