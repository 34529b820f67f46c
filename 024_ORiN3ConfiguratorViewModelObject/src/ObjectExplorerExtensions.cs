/*
 * Registers the object-explorer panel view model, every tree-item view model and the tree-item id
 * creator with a dependency-injection container, and adds a helper that tears down a tree item
 * when it supports elimination.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer;

public static class ObjectExplorerExtensions
{
    public static IServiceCollection AddObjectExplorerServices(this IServiceCollection services)
    {
        // Each view model is transient, so every resolve gives a new tree node, while one
        // ITreeItemIdCreator instance is shared by all of them.
        return services
            // ViewModel
            .AddTransient<ObjectExplorerPanelViewModel>()
            .AddTransient<ControllerTreeItemViewModel>()
            .AddTransient<FileTreeItemViewModel>()
            .AddTransient<EventTreeItemViewModel>()
            .AddTransient<JobTreeItemViewModel>()
            .AddTransient<ModuleTreeItemViewModel>()
            .AddTransient<RemoteEngineTreeItemViewModel>()
            .AddTransient<RootObjectTreeItemViewModel>()
            .AddTransient<StreamTreeItemViewModel>()
            .AddTransient<VariableTreeItemViewModel>()

            // Service
            .AddSingleton<ITreeItemIdCreator, TreeItemIdCreator>()
            ;
    }

    /// <summary>
    /// Items that do not implement IEliminatable are left untouched, so callers can run this on any
    /// tree item.
    /// </summary>
    public static void Eliminate(this ITreeItemViewModel viewModel)
    {
        if (viewModel is IEliminatable eliminatable)
        {
            eliminatable.Eliminate();
        }
    }
}
