using ORiN3.Configurator.ViewModel.AdvancedSetting.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting;

/// <summary>
/// The authority setting module.
/// </summary>
public class AdvancedSettingModule : IModule
{
    /// <summary>
    /// Ons the initialized using the specified container provider.
    /// </summary>
    /// <param name="containerProvider">The container provider.</param>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    /// <summary>
    /// Registers the types using the specified container registry.
    /// </summary>
    /// <param name="containerRegistry">The container registry.</param>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // Prism dialogs are resolved by view name. The "PasswordSettingDialog" string passed to
        // ShowDialog must match the PasswordSettingDialog view registered here.
        containerRegistry.RegisterDialog<AuthoritySettingDialog>();
        containerRegistry.RegisterDialog<LicenseSettingDialog>();
        containerRegistry.RegisterDialog<PasswordDialog>();
        containerRegistry.RegisterDialog<PasswordSettingDialog>();
        containerRegistry.RegisterDialog<AuthorityEditDialog>();
    }
}
