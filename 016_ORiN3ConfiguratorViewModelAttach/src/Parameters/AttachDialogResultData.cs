/*
 * Carries the chosen target back from the dialog on OK, keyed by PARAMETER_NAME.
 */
namespace ORiN3.Configurator.ViewModel.Attach.Parameters;

internal sealed record AttachDialogResultData(IAttachTargetData AttachTarget)
{
    /// <summary>
    /// ダイアログの結果を設定するパラメーターのキー値を取得します。
    /// </summary>
    public const string PARAMETER_NAME = nameof(AttachDialogResultData);
}
