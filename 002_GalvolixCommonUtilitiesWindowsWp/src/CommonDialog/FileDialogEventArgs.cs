using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Passed to the event that is used to show the <see cref="Microsoft.Win32.OpenFileDialog"/>
/// and <see cref="Microsoft.Win32.SaveFileDialog"/>.
/// </summary>
/// <remarks>NotifyResult (Action) でコールバック関数を受け取る</remarks>
public class FileDialogEventArgs : EventArgs
{
    /// <summary>
    /// Callback the handling action calls with the dialog result; left null, the result is dropped.
    /// </summary>
    public Action<IFileDialogResult>? NotifyResult { get; set; }
    public string Filter { get; set; } = string.Empty;
    public string Caption { get; set; } = string.Empty;
    /// <summary>
    /// Empty means no initial directory is set, and then FileName is also ignored.
    /// </summary>
    public string InitialDirectory { get; set; } = string.Empty;
    public string FileName { get; set; } = string.Empty;
    public string[] FileNames { get; set; } = [];
}
