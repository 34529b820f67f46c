/*
 * Read-only collection of installed framework versions whose contents are supplied through Set.
 */
namespace ORiN3.Configurator.Model.Packages {
    internal interface IInstalledFrameworkVersionCollection : IReadOnlyCollection<Version> {
        void Set(Version[] versions);
    }
}
