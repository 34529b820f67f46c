/*
 * Registers the dialog service as one shared instance and the dialog view model as transient in
 * the service collection.
 */
using Design.ORiN3.Configurator.ViewModel.Version;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.Version.ViewModels;
using System;

namespace ORiN3.Configurator.ViewModel.Version;

public static class VersionInfoDialogViewModelExtensions
{
	/// <summary>
	/// Because the view model is transient, each resolve starts with an empty license list.
	/// </summary>
	public static IServiceCollection AddVersionInfoDialogViewModelServices(this IServiceCollection services)
		=> services.AddSingleton<IVersionInfoDialogService, VersionInfoDialogService>()
		.AddTransient<VersionInfoDialogViewModel>();
}
