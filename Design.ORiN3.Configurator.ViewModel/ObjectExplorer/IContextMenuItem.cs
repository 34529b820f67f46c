namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// An entry of a tree item's context menu: a menu item or a separator.
    /// </summary>
    public interface IContextMenuItem
    {
        MenuItemType ContextMenuItemType { get; }
    }
}
