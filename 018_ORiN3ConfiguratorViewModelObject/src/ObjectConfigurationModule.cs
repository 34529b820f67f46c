/*
 * Registers the five object-configuration dialog views with Prism's dialog service so they can be
 * opened as dialogs; OnInitialized has nothing to do.
 */
using ORiN3.Configurator.ViewModel.ObjectConfiguration.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration;

public class ObjectConfigurationModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // Without an explicit name, Prism registers each dialog under its view type's name.
        containerRegistry.RegisterDialog<AddORiN3ProviderDialog>();
        containerRegistry.RegisterDialog<AddORiN3ObjectDialog>();
        containerRegistry.RegisterDialog<DictionaryEditorDialog>();
        containerRegistry.RegisterDialog<OptionEditorDialog>();
        containerRegistry.RegisterDialog<ORiN3ObjectEditorDialog>();
    }
}
