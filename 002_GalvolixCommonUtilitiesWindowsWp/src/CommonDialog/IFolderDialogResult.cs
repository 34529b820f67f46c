namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Result of a folder dialog: whether it was confirmed and the chosen folder.
/// </summary>
public interface IFolderDialogResult
{
    bool Result { get; }

    string FolderName { get; }
}
