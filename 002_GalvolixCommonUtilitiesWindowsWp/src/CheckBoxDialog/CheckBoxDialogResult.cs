namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;

/// <summary>
/// CheckBoxDialogの結果
/// </summary>
public class CheckBoxDialogResult : ICheckBoxDialogResult
{
    /// <summary>
    /// ダイアログの結果
    /// </summary>
    public bool DialogResult { get; }
    /// <summary>
    /// ダイアログで設定されたチェックボックスの状態
    /// </summary>
    public bool IsChecked { get; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="dialogResult"></param>
    public CheckBoxDialogResult(bool dialogResult)
    {
        // Without a check box answer the state is false.
        DialogResult = dialogResult;
        IsChecked = false;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="dialogResult"></param>
    /// <param name="isChecked"></param>
    public CheckBoxDialogResult(bool dialogResult, bool isChecked)
    {
        DialogResult = dialogResult;
        IsChecked = isChecked;
    }
}
