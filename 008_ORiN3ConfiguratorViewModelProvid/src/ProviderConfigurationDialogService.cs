/*
 * Opens the provider configuration dialogs through Prism's dialog service and registers them in a
 * Microsoft dependency injection container, together with the views and view models they resolve.
 * Each dialog is looked up by its registered name and hosted in the window registered as
 * "ModalWindow". The package source editor receives the source being edited and the existing
 * sources, and returns the edited source only when the user confirms with OK.
 */
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.ViewModel.ProviderConfiguration;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Packages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration;

/// <summary>
/// One implementation serves both the public interface and the internal one.
/// </summary>
internal class ProviderConfigurationDialogService(IDialogService dialogService) : IProviderConfigurationDialogServiceInternal, IProviderConfigurationDialogService
{
    private readonly IDialogService _dialogService = dialogService;

    public void Show()
    {
        // The dialog result is discarded, so callers of Show get nothing back.
        _dialogService.ShowDialog("ProviderConfigurationDialog",
            new DialogParameters(),
            _ => { },
            "ModalWindow");
    }

    public void ShowPackageSourceListDialog()
    {
        _dialogService.ShowDialog("PackageSourceListDialog",
            new DialogParameters(),
            _ => { },
            "ModalWindow");
    }

    public IPackageSource? ShowPackageSourceEditDialog(IPackageSource packageSource, IEnumerable<IPackageSource> existingPackageSources)
    {
        var parameters = new DialogParameters
        {
            { "IPackageSource", packageSource },
            { "existingPackageSources", existingPackageSources }
        };
        // Stays null unless the callback sees OK; because ShowDialog is modal, the callback has
        // already run when the return below executes.
        IPackageSource? packageSourceResult = null;
        _dialogService.ShowDialog("PackageSourceEditDialog",
            parameters,
            dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                // Read back under the same key that was used to pass the source in.
                packageSourceResult = dialogResult.Parameters.GetValue<IPackageSource>("IPackageSource");
            });
        return packageSourceResult;
    }
}

public static class ProviderConfigurationDialogServiceExtensions
{
    public static IServiceCollection AddProviderConfigurationDialogServices(this IServiceCollection services)
    {
        services.AddPackageConfigurationServices();

        // With this container, each of these two registrations creates its own singleton instance,
        // whose only state is the injected dialog service.
        services.AddSingleton<IProviderConfigurationDialogService, ProviderConfigurationDialogService>();
        services.AddSingleton<IProviderConfigurationDialogServiceInternal, ProviderConfigurationDialogService>();
        services.AddSingleton<Services.IProviderInstallationAgent, Services.ProviderInstallationAgent>();

        // View Model
        services.AddTransient<ProviderConfigurationDialog>();
        services.AddTransient<ProviderConfigurationDialogViewModel>();
        services.AddTransient<PackageInformationOverviewPanel>();
        services.AddTransient<PackageInformationOverviewPanelViewModel>();
        services.AddTransient<PackageInformationDetailPanel>();
        services.AddTransient<PackageInformationDetailPanelViewModel>();
        services.AddTransient<PackageListBoxViewModel>();
        services.AddTransient<PackageSourceListDialogViewModel>();
        services.AddTransient<PackageSourceEditDialogViewModel>();
        return services;
    }
}
