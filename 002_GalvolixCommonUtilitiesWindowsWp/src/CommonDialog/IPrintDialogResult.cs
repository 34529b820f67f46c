namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Result of a print dialog: whether it was confirmed.
/// </summary>
public interface IPrintDialogResult
{
    bool Result { get; }
}
