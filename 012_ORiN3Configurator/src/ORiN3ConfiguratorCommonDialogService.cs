/*
 * Shows save-file, open-file, open-folder and print dialogs, each routed through the dialog
 * interaction handler's notification wrapper with a fixed caption. Before a file or folder dialog
 * opens, an initial directory that does not exist is replaced by the user's Documents folder. Only
 * the folder dialog catches exceptions: it reports them in an error box and returns a negative
 * result with an empty path.
 */
using System.IO;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;
using System.Windows;

namespace ORiN3.Configurator;

/// <summary>
/// CommonDialogServiceを表示するサービスクラス
/// </summary>
internal class ORiN3ConfiguratorCommonDialogService : IORiN3ConfiguratorCommonDialogService
{
    private IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private IDialogInteractionHandler _dialogInteractionHandler;

    public ORiN3ConfiguratorCommonDialogService(IORiN3ConfiguratorMessageBoxService messageBoxService, IDialogInteractionHandler dialogInteractionHandler)
    {
        _messageBoxService = messageBoxService;
        _dialogInteractionHandler = dialogInteractionHandler;
    }

    /// <summary>
    /// キャプション
    /// </summary>
    private static string Caption => "ORiN3 Configurator";
    /// <summary>
    /// Evaluated on each access, so it follows the current user's Documents location.
    /// </summary>
    private static string MyDocumentPath => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

    /// <inheritdoc/>
    public IFileDialogResult ShowSaveFileDialog(string filter, string initialDirectory, string fileName)
    {
        // Directory.Exists is false for null, empty or missing paths, so a folder that was deleted
        // since it was last used falls back to Documents.
        initialDirectory = Directory.Exists(initialDirectory) ? initialDirectory : MyDocumentPath;
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(Galvolix.CommonUtilities.Windows.Wpf.CommonDialog.CommonDialogService.ShowSaveFileDialog, Caption, filter, initialDirectory, fileName);
    }

    /// <inheritdoc/>
    public IFileDialogResult ShowOpenFileDialog(string filter, string initialDirectory, string fileName)
    {
        initialDirectory = Directory.Exists(initialDirectory) ? initialDirectory : MyDocumentPath;
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(Galvolix.CommonUtilities.Windows.Wpf.CommonDialog.CommonDialogService.ShowOpenFileDialog, Caption, filter, initialDirectory, fileName);
    }

    /// <inheritdoc/>
    public IFolderDialogResult ShowOpenFolderDialog(string initialDirectory)
    {
        initialDirectory = Directory.Exists(initialDirectory) ? initialDirectory : MyDocumentPath;
        try
        {
            return _dialogInteractionHandler.ShowDialogWithNotificationMessage(Galvolix.CommonUtilities.Windows.Wpf.CommonDialog.CommonDialogService.ShowOpenFolderDialog, Caption, initialDirectory);
        }
        catch (Exception ex)
        {
            // The message is the localized failure text with the folder dialog title filled in,
            // followed on a new line by the exception message.
            var errMessage = string.Format(Properties.Resources.Message_FailedShowDialog, Properties.Resources.DialogTitle_OpenFolderDialog) + Environment.NewLine + ex.Message;
            _messageBoxService.ShowError(errMessage);
        }
        // Reached only after a caught exception, since the try returns otherwise; the result
        // carries false and an empty path.
        return new FolderDialogResult(false, string.Empty);
    }

    /// <inheritdoc/>
    public IPrintDialogResult ShowPrintDialog()
    {
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(Galvolix.CommonUtilities.Windows.Wpf.CommonDialog.CommonDialogService.ShowPrintDialog);
    }
}
