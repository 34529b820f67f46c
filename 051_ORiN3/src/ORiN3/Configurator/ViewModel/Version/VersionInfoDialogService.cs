/*
 * Opens the dialog registered as "VersionInfoDialog" through Prism's dialog service, with empty
 * parameters.
 */
using Design.ORiN3.Configurator.ViewModel.Version;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Version;

internal class VersionInfoDialogService : IVersionInfoDialogService
{
	private readonly IDialogService _dialogService;

	public VersionInfoDialogService(IDialogService dialogService)
	{
		_dialogService = dialogService;
	}

	public void ShowVersionInfoDialog()
	{
		// The name must match the view type registered in VersionInfoModule, and the result is
		// ignored.
		_dialogService.ShowDialog("VersionInfoDialog", new DialogParameters(), (dialogResult) =>
		{
			// 特にハンドリングの必要なし
		});
	}
}
