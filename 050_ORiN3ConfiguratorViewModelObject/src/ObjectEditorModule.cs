/*
 * Registers the object editor's types in two containers. The IServiceCollection extension adds the
 * telemetry proxy setting dialog service as a singleton, and the dialog and the setting panel view
 * models as transients, so each resolve gets a fresh view model. The Prism module registers the
 * dialog view with Prism's dialog service and does nothing once initialized.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Dialogs;
using ORiN3.Configurator.ViewModel.ObjectEditor.Views.Dialogs;
using Prism.Ioc;
using Prism.Modularity;

namespace ORiN3.Configurator.ViewModel.ObjectEditor;

public static class ObjectEditorExtensions
{
    public static IServiceCollection AddObjectEditorServices(this IServiceCollection services) =>
        services
            .AddSingleton<Design.ORiN3.Configurator.ITelemetryProxySettingDialogService, TelemetryProxySettingDialogService>()
            .AddTransient<Dialogs.TelemetryProxySettingDialogViewModel>()
            .AddTransient<ControllerSettingPanelViewModel>()
            .AddTransient<EventSettingPanelViewModel>()
            .AddTransient<FileSettingPanelViewModel>()
            .AddTransient<JobSettingPanelViewModel>()
            .AddTransient<ModuleSettingPanelViewModel>()
            .AddTransient<RemoteEngineSettingPanelViewModel>()
            .AddTransient<RootObjectSettingPanelViewModel>()
            .AddTransient<StreamSettingPanelViewModel>()
            .AddTransient<VariableSettingPanelViewModel>();
}

public class ObjectEditorModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
        // nop
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // With no name given, Prism registers the dialog under the view's type name.
        containerRegistry.RegisterDialog<TelemetryProxySettingDialog>();
    }
}
