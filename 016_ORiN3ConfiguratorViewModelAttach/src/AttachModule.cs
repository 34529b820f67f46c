/*
 * Prism module that registers AttachDialog with the container so the dialog service can open it by
 * name; nothing runs at module initialization.
 */
using ORiN3.Configurator.ViewModel.Attach.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace ORiN3.Configurator.ViewModel.Attach;

/// <summary>
/// ViewModel.Attach モジュール
/// </summary>
public class AttachModule : IModule
{
    /// <inheritdoc/>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    /// <inheritdoc/>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterDialog<AttachDialog>();
    }
}
