/*
 * Mutable list of installed provider data that can also take many entries at once through
 * AddRange.
 */
using Design.ORiN3.Configurator.Model.ORiN3s;

namespace ORiN3.Configurator.Model.Packages {
    internal interface IInstalledProviderCollection : IList<IAvailableProviderData> {
        void AddRange(IEnumerable<IAvailableProviderData> collection);
    }
}
