/*
 * Exposes the tree item MaxCount read from TreeItemStateElem.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface ITreeItemStateElemSetter : IDataSetter<TreeItemStateElem>
    {
        int MaxCount { get; }
    }
}
