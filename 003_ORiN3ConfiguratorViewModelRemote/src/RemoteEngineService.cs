/*
 * Wires the remote-engine dialogs into the application in two places.
 * AddRemoteEngineDialogServices registers the services and view models with Microsoft dependency
 * injection. RemoteEngineServiceModule registers the dialog views with Prism so they can be opened
 * by name.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.ViewModel.ProviderConfiguration;
using Design.ORiN3.Configurator.ViewModel.RemoteEngineService;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.ProviderConfiguration;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Services.Dialogs;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService
{
    public static class RemoteEngineServiceExtensions
    {
        public static IServiceCollection AddRemoteEngineDialogServices(this IServiceCollection services)
        {
            // Registers the provider configuration dialog services that RemoteEngineDialogService
            // takes in its constructor.
            services.AddProviderConfigurationDialogServices();
            // The dialog service and its helper hold only readonly injected dependencies, so a
            // single shared instance serves every call.
            services.AddSingleton<IRemoteEngineDialogService, RemoteEngineDialogService>();
            services.AddSingleton<IRemoteEngineDialogServiceHelper, RemoteEngineDialogServiceHelper>();
            // View models are transient, so each resolution returns a new instance and no dialog
            // shares state with an earlier one.
            services.AddTransient<RemoteEngineSettingDialogViewModel>();
            services.AddTransient<RemoteEngineLogDialogViewModel>();
            services.AddTransient<SystemLogDialogViewModel>();
            services.AddTransient<ProviderProcessesDialogViewModel>();

            return services;
        }
    }


    public class RemoteEngineServiceModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // RegisterDialog without a name keys each view by its type name. That is the string
            // RemoteEngineDialogService passes to ShowDialog.
            containerRegistry.RegisterDialog<RemoteEngineSettingDialog>();
            containerRegistry.RegisterDialog<RemoteEngineLogDialog>();
            containerRegistry.RegisterDialog<SystemLogDialog>();
            containerRegistry.RegisterDialog<ProviderProcessesDialog>();
        }
    }
}
