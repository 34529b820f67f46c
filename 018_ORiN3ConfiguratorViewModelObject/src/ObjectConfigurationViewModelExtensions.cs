/*
 * Registers the dialog service as one shared instance and each dialog view model as transient, so
 * every dialog that is opened gets a fresh view model.
 */
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration;

public static class ObjectConfigurationViewModelExtensions
{
    /// <summary>
    /// The dialog views resolve their view models through Ioc.Default, which returns null for an
    /// unregistered type, so that container must be built from this collection.
    /// </summary>
    public static IServiceCollection AddObjectConfigurationServices(this IServiceCollection services)
        => services.AddSingleton<IObjectConfigurationDialogService, ObjectConfigurationDialogService>()
                   .AddTransient<AddORiN3ObjectDialogViewModel>()
                   .AddTransient<AddORiN3ProviderDialogViewModel>()
                   .AddTransient<OptionEditorDialogViewModel>()
                   .AddTransient<ORiN3ObjectEditorDialogViewModel>()
                   .AddTransient<DictionaryEditorDialogViewModel>();
}
