namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// Identifies a node of the object explorer's tree.
    /// </summary>
    public interface ITreeItemId
    {
    }
}
