namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// Kind of an entry of a tree item's context menu.
    /// </summary>
    public enum MenuItemType
    {
        MenuItem,
        Separator,
    }
}
