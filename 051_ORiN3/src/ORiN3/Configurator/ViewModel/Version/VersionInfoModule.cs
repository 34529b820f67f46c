/*
 * Prism module that registers the version information dialog view under its type name, so the
 * dialog service can open it.
 */
using ORiN3.Configurator.ViewModel.Version.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace ORiN3.Configurator.ViewModel.Version;

public class VersionInfoModule : IModule
{
	public void OnInitialized(IContainerProvider containerProvider)
	{
	}

	public void RegisterTypes(IContainerRegistry containerRegistry)
	{
		containerRegistry.RegisterDialog<VersionInfoDialog>();
	}
}
