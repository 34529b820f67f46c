using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// A node of the object explorer's tree.
    /// </summary>
    public interface ITreeItemViewModel
    {
        /// <summary>
        /// The child nodes.
        /// </summary>
        ObservableCollection<ITreeItemViewModel> Children { get; }

        /// <summary>
        /// The entries of the node's context menu.
        /// </summary>
        IEnumerable<IContextMenuItem> GetContextMenuItems();

        /// <summary>
        /// Releases the node and, depth first, all nodes below it.
        /// </summary>
        void Eliminate();
    }
}
