using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Passed to the event that is used to show the <see cref="System.Windows.Controls.PrintDialog"/>.
/// </summary>
public class PrintDialogEventArgs : EventArgs
{
    /// <summary>
    /// Callback that receives whether printing was confirmed.
    /// </summary>
    public Action<IPrintDialogResult>? NotifyResult { get; set; }
}
