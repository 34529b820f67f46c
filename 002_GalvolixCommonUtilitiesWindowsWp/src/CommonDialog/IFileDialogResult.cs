namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Result of a file dialog: whether it was confirmed and the chosen file.
/// </summary>
public interface IFileDialogResult
{
    bool Result { get; }

    string FileName { get; }
}
