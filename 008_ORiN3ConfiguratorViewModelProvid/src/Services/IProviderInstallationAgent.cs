namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Services
{
    /// <summary>
    /// Installs a provider package (from a local file or from the package feed) to the ORiN3 engine, or uninstalls it.
    /// </summary>
    internal interface IProviderInstallationAgent
    {
        void Install(string packagePath);

        void Install(string packageId, string version);

        void Uninstall(string packageId, string version);
    }
}
