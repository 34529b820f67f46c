namespace ORiN3.Configurator.ViewModel.Attach;

/// <summary>
/// ダイアログの表示結果
/// </summary>
internal enum ShowAttachDialogResultEnum
{
    OK,
    Cancel,
    /// <summary>
    /// Corresponds to the dialog's Abort result, meaning stop all pending choices.
    /// </summary>
    CancelAll,
}

/// <summary>
/// ShowAttachDialog メソッドの戻り値クラスのインターフェイス
/// </summary>
internal interface IShowAttachDialogResult
{
    ShowAttachDialogResultEnum Result { get; }

    /// <summary>
    /// Expected to be set only for OK; null for either cancel.
    /// </summary>
    IAttachTargetData? AttachTarget { get; }
}
