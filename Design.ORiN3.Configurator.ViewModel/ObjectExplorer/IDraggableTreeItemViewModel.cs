using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// A tree node that can be dragged out of the object explorer (for example a variable onto a monitor);
    /// it carries the id of its data.
    /// </summary>
    public interface IDraggableTreeItemViewModel<T>
    {
        IId<T> Id { get; }
    }
}
