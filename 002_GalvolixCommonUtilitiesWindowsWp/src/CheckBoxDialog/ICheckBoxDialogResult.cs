namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;

/// <summary>
/// Result of a dialog with a check box: whether it was confirmed and the check box state.
/// </summary>
public interface ICheckBoxDialogResult
{
    bool DialogResult { get; }

    bool IsChecked { get; }
}
