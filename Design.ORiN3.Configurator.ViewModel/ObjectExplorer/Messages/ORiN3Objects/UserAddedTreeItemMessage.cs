using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects
{
    /// <summary>
    /// Sent after the user added an object; the tree node whose data has this very id opens its editor.
    /// </summary>
    public class UserAddedTreeItemMessage
    {
        public UserAddedTreeItemMessage(IId id)
        {
            Id = id;
        }

        public IId Id { get; }
    }
}
