/*
 * Registers the project handling pieces in one call. It adds the data handling services from
 * AddProjectDataHandlingServices, registers the validators and the handler proxy as single shared
 * instances, and registers the creation dialog view and its view model as new instances per
 * request.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Project;
using ORiN3.Configurator.ViewModel.Project.Models;
using ORiN3.Configurator.ViewModel.Project.Parameters;
using ORiN3.Configurator.ViewModel.Project.Properties;
using ORiN3.Configurator.ViewModel.Project.Views;
using ORiN3.Configurator.ViewModel.Project.ViewModels;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Design.ORiN3.Configurator.Model.Project;

namespace ORiN3.Configurator.ViewModel.Project
{
    public static class ProjectHandlingServiceExtensions
    {
        public static IServiceCollection AddProjectHandlingServices(this IServiceCollection services)
        {
            services.AddProjectDataHandlingServices();
            services.AddSingleton<IProjectParametersValidator, ProjectParametersValidator>();
            // ProjectParametersValidator does not take its validators from these registrations; it
            // constructs its own from the strings passed to Validate.
            services.AddSingleton<IProjectNameValidator, ProjectNameValidator>();
            services.AddSingleton<IProjectLocationValidator, ProjectLocationValidator>();
            services.AddSingleton<IProjectDataHandlerProxy, ProjectDataHandlerProxy>();
            // Transient, so each resolution yields a fresh view and view model rather than one
            // carrying earlier input.
            services.AddTransient<ProjectCreationDialog>();
            services.AddTransient<ProjectCreationDialogViewModel>();
            return services;
        }
    }
}
