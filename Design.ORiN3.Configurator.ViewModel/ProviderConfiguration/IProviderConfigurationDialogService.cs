namespace Design.ORiN3.Configurator.ViewModel.ProviderConfiguration
{
    /// <summary>
    /// Shows the provider configuration dialog (package sources, install and uninstall of providers).
    /// </summary>
    public interface IProviderConfigurationDialogService
    {
        void Show();
    }
}
