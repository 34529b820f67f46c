namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects
{
    /// <summary>
    /// Asks the object explorer to select a node.
    /// </summary>
    public class SelectNodeMessage
    {
        public SelectNodeMessage(ITreeItemViewModel node)
        {
            Node = node;
        }

        public ITreeItemViewModel Node { get; }
    }
}
