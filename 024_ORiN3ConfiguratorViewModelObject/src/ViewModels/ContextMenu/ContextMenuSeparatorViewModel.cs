/*
 * Provides one shared separator entry for context menus; the private constructor makes every menu
 * reuse the same Instance object.
 */
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.ContextMenu;

public class ContextMenuSeparatorViewModel : IContextMenuSeparatorViewModel
{
    public static ContextMenuSeparatorViewModel Instance { get; } = new ContextMenuSeparatorViewModel();

    private ContextMenuSeparatorViewModel()
    {

    }

    public MenuItemType ContextMenuItemType => MenuItemType.Separator;
}
