/*
 * Opens the "AttachDialog" dialog through Prism's dialog service and turns its closing button into
 * a result enum plus the chosen attach target. The provider name, the cancel-all flag and the
 * current targets travel together as one AttachDialogParameter. The close callback writes two
 * captured locals, which are returned after ShowDialog comes back, so the result depends on the
 * callback having already run.
 */
using ORiN3.Configurator.ViewModel.Attach.Parameters;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Attach;

/// <summary>
/// 接続対象選択ダイアログサービス
/// </summary>
internal class AttachDialogService : IAttachDialogService
{
    readonly IDialogService _dialogService;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="dialogService">ダイアログサービス</param>
    public AttachDialogService(IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    /// <summary>
    /// 接続対象選択ダイアログ表示要求
    /// </summary>
    /// <param name="providerName">接続対象選択ダイアログに与える Provider 名</param>
    /// <param name="showChancelAllButton">接続対象選択ダイアログに与える、手動接続処理中断ボタン表示有無</param>
    /// <param name="attachTargets">接続対象選択ダイアログに与える現在の接続対象一覧</param>
    /// <returns>接続対象選択ダイアログ表示結果と選択された接続対象</returns>
    public IShowAttachDialogResult ShowAttachDialog(string providerName, bool showChancelAllButton, IAttachTargetData[] attachTargets)
    {
        IAttachTargetData? attachTarget = null;
        // Starts as Cancel, so a callback that never runs yields Cancel with a null target.
        var result = ShowAttachDialogResultEnum.Cancel;
        var serviceDialogParameter = new DialogParameters()
        {
            {"AttachDialogParameter", new AttachDialogParameter(providerName, showChancelAllButton, attachTargets) }
        };

        _dialogService.ShowDialog("AttachDialog", serviceDialogParameter, dialogResult =>
        {
            switch (dialogResult.Result)
            {
                case ButtonResult.OK:
                    // An OK result expects AttachDialogResultData in the returned parameters under
                    // its type name.
                    attachTarget = dialogResult.Parameters.GetValue<AttachDialogResultData>(nameof(AttachDialogResultData)).AttachTarget;
                    result = ShowAttachDialogResultEnum.OK;
                    break;
                // Abort is reported as CancelAll and leaves the target null.
                case ButtonResult.Abort:
                    result = ShowAttachDialogResultEnum.CancelAll;
                    break;
                // Any other button result, such as Cancel or None, maps to Cancel.
                default:
                    result = ShowAttachDialogResultEnum.Cancel;
                    break;
            }
        });

        return new ShowAttachDialogResult(result, attachTarget);
    }

    #region 内部クラス
    /// <summary>
    /// A private record, so callers see only the interface.
    /// </summary>
    record ShowAttachDialogResult(ShowAttachDialogResultEnum Result, IAttachTargetData? AttachTarget) : IShowAttachDialogResult;
    #endregion
}
