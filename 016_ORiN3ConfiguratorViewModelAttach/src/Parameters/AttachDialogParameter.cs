/*
 * Arguments the attach dialog receives on opening, stored in the dialog parameters under
 * PARAMETER_NAME, the record's own name.
 */
namespace ORiN3.Configurator.ViewModel.Attach.Parameters;

internal sealed record AttachDialogParameter(string ProviderName, bool ShowCancelAllButton, IAttachTargetData[] AttachTargets)
{
    /// <summary>
    /// ダイアログパラメーターのキー値を取得します。
    /// </summary>
    public const string PARAMETER_NAME = nameof(AttachDialogParameter);
}
