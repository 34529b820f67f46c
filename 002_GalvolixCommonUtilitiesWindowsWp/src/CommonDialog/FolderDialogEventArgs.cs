using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Passed to the event that is used to show the <see cref="Microsoft.Win32.OpenFolderDialog"/>.
/// </summary>
public class FolderDialogEventArgs : EventArgs
{
    /// <summary>
    /// Callback the handling action calls with the folder result.
    /// </summary>
    public Action<IFolderDialogResult>? NotifyResult { get; set; }
    public string Caption { get; set; } = string.Empty;
    public string FolderName { get; set; } = string.Empty;
    /// <summary>
    /// Empty leaves the dialog's default start folder.
    /// </summary>
    public string InitialDirectory { get; set; } = string.Empty;
    public string[] FolderNames { get; set; } = [];
}
