// Stand-in for the Prism.Wpf library (assembly Prism.Wpf): registering dialogs, dialog windows and views.
using Prism.Services.Dialogs;

namespace Prism.Ioc;

/// <summary>Registration helpers of Prism.Wpf.</summary>
public static class IContainerRegistryExtensions
{
    /// <summary>Registers a view for navigation under its type name or the given name.</summary>
    public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string? name = null)
        => containerRegistry.RegisterForNavigation(typeof(TView), string.IsNullOrWhiteSpace(name) ? typeof(TView).Name : name!);

    public static IContainerRegistry RegisterForNavigation(this IContainerRegistry containerRegistry, Type type, string name)
        => containerRegistry.Register(typeof(object), type, name);

    /// <summary>Registers a dialog view under its type name or the given name.</summary>
    public static IContainerRegistry RegisterDialog<TView>(this IContainerRegistry containerRegistry, string? name = null)
        => containerRegistry.RegisterForNavigation<TView>(name);

    /// <summary>Registers a dialog view and the view model it is bound to.</summary>
    public static IContainerRegistry RegisterDialog<TView, TViewModel>(this IContainerRegistry containerRegistry, string? name = null)
        where TViewModel : IDialogAware
    {
        Mvvm.ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
        return containerRegistry.RegisterForNavigation<TView>(name);
    }

    /// <summary>Registers the default dialog window.</summary>
    public static IContainerRegistry RegisterDialogWindow<TWindow>(this IContainerRegistry containerRegistry) where TWindow : IDialogWindow
        => containerRegistry.Register(typeof(IDialogWindow), typeof(TWindow));

    /// <summary>Registers a dialog window under a name.</summary>
    public static IContainerRegistry RegisterDialogWindow<TWindow>(this IContainerRegistry containerRegistry, string name) where TWindow : IDialogWindow
        => containerRegistry.Register(typeof(IDialogWindow), typeof(TWindow), name);
}
