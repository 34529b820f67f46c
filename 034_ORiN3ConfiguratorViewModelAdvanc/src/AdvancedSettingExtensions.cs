using Design.ORiN3.Configurator.ViewModel.AdvancedSetting;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting;

/// <summary>
/// Extensions for registering AdvancedSetting-related dependency services.
/// </summary>
public static class AdvancedSettingExtensions
{
    /// <summary>
    /// Add the dependency services for authority setting
    /// </summary>
    /// <param name="services">The services.</param>
    /// <returns>The services.</returns>
    public static IServiceCollection AddAuthoritySettingServices(this IServiceCollection services)
    {
        // Singletons, so one instance serves every dialog request. Both services hold only
        // injected dependencies, with no per-call state.
        services.AddSingleton<IAdvancedSettingDialogService, AdvancedSettingDialogService>();
        services.AddSingleton<IPasswordDialogService, PasswordDialogService>();
        // Transient, so each dialog gets a fresh view model and no state carries over between
        // openings.
        services.AddTransient<ViewModels.AuthoritySettingDialogViewModel>();
        services.AddTransient<ViewModels.LicenseSettingDialogViewModel>();
        services.AddTransient<ViewModels.PasswordDialogViewModel>();
        services.AddTransient<ViewModels.PasswordSettingDialogViewModel>();
        services.AddTransient<ViewModels.AuthorityEditDialogViewModel>();
        return services;
    }
}
