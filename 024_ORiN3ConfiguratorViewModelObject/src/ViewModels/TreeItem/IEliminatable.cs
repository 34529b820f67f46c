/*
 * Declares a single-method contract, Eliminate, for tree item view models.
 */
namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public interface IEliminatable
{
    void Eliminate();
}
