/*
 * Registers the docking panel view model as transient, so each resolution gives a new instance,
 * and the display-state builder and dialog handler as singletons shared by all consumers.
 */
using Design.ORiN3.Configurator.ViewModel.Docking;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.ViewModel.Docking;

public static class DockingExtensions
{
    public static IServiceCollection AddDocking(this IServiceCollection services)
    {
        return services.AddTransient<ORiN3.Configurator.ViewModel.Docking.ViewModels.DockControlPanelViewModel>()
            .AddSingleton<IProjectDisplayStateBuilder, ProjectDisplayStateBuilder>()
            .AddSingleton<IDialogInteractionHandler, DialogInteractionHandler>()
            ;
    }
}
