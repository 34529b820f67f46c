/*
 * Declares calls that show save-file, open-file, open-folder and print dialogs. Both file dialogs
 * share one result type, while the folder and print dialogs each return their own.
 */
using Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

namespace Design.ORiN3.Configurator
{
    public interface IORiN3ConfiguratorCommonDialogService
    {
        IFileDialogResult ShowSaveFileDialog(string filter = "", string initialDirectory = "", string fileName = "");
        IFileDialogResult ShowOpenFileDialog(string filter = "", string initialDirectory = "", string fileName = "");
        IFolderDialogResult ShowOpenFolderDialog(string initialDirectory = "");
        IPrintDialogResult ShowPrintDialog();
    }
}
