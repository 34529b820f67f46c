using Design.ORiN3.RemoteEngineEx.V1;
using ORiN3.Provider.Config;

namespace Design.ORiN3.Configurator.Model.ORiN3s
{
    /// <summary>
    /// A provider that the remote engine offers: its configuration and the package it came from.
    /// </summary>
    public interface IAvailableProviderData
    {
        /// <summary>
        /// True when the provider was attached to the engine rather than installed by it.
        /// </summary>
        bool Attached { get; }

        ORiN3ProviderConfig ProviderConfig { get; }

        IProviderPackageInfo PackageInfo { get; }
    }
}
