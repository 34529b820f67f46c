namespace ORiN3.Configurator.ViewModel.Attach;

/// <summary>
/// Shows the attach dialog and maps its outcome to an IShowAttachDialogResult for the caller.
/// </summary>
internal interface IAttachDialogService
{
    /// <summary>
    ///  Attach ダイアログを表示します。
    /// </summary>
    /// <param name="providerName">プロバイダーノード名。</param>
    /// <param name="showCancelAllButton">CancelAll ボタンを表示するか。</param>
    /// <param name="attachTargets">アタッチ対象の一覧。</param>
    /// <returns><see cref="IShowAttachDialogResult"/> 。</returns>
    IShowAttachDialogResult ShowAttachDialog(string providerName, bool showCancelAllButton, IAttachTargetData[] attachTargets);
}
