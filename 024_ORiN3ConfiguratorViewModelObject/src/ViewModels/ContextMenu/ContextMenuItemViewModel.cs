using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;

public partial class ContextMenuItemViewModel : ObservableObject, IContextMenuItemViewModel
{
    /// <summary>
    /// The header of the context menu. Mandatory.
    /// </summary>
    public string HeaderText { get; init; } = string.Empty;

    /// <summary>
    /// Submenu of context menu.
    /// </summary>
    public IList<IContextMenuItem> SubMenuItems { get; } = new ObservableCollection<IContextMenuItem>();

    /// <summary>
    /// Text when the function of context menu is represented by menu shortcut key, etc. Optional.
    /// </summary>
    public string InputGestureText { get; init; } = string.Empty;

    /// <summary>
    /// Gets whether this context menu item can be executed.
    /// </summary>
    [ObservableProperty]
    private bool _isEnabled = true;

    /// <summary>
    /// A command to be executed by this context menu item.
    /// </summary>
    public ICommand ExecuteCommand { get; protected set; }

    /// <summary>
    /// Builds an item whose command does nothing, for entries that only hold a submenu.
    /// </summary>
    public ContextMenuItemViewModel()
    {
        ExecuteCommand = new RelayCommand(() => { });
    }

    /// <summary>
    /// An async function is wrapped in AsyncRelayCommand, while a plain action is wrapped in
    /// RelayCommand below.
    /// </summary>
    public ContextMenuItemViewModel(Func<Task> func)
    {
        ExecuteCommand = new AsyncRelayCommand(func);
    }

    public ContextMenuItemViewModel(Action action)
    {
        ExecuteCommand = new RelayCommand(action);
    }

    public MenuItemType ContextMenuItemType => MenuItemType.MenuItem;
}
