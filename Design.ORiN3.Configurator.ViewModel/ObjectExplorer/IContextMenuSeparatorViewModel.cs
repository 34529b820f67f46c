namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// A separator between context menu items.
    /// </summary>
    public interface IContextMenuSeparatorViewModel : IContextMenuItem
    {
    }
}
