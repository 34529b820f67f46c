/*
 * Abstraction that lets callers open the version information dialog.
 */
namespace Design.ORiN3.Configurator.ViewModel.Version;

public interface IVersionInfoDialogService
{
	void ShowVersionInfoDialog();
}
