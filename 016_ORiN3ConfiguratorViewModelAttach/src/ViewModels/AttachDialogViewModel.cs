/*
 * Backs the attach dialog. On opening it reads AttachDialogParameter, fills Targets sorted by
 * endpoint and builds the message. Changing the selection updates OkEnabled and CanCopy. Each of
 * the three commands closes the dialog through RequestClose with its own ButtonResult, and only OK
 * adds the selected target as AttachDialogResultData.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ORiN3.Configurator.ViewModel.Attach.Parameters;
using ORiN3.Configurator.ViewModel.Attach.Properties;
using Prism.Services.Dialogs;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace ORiN3.Configurator.ViewModel.Attach.ViewModels;

/// <summary>
/// Attach ダイアログの ViewModel
/// </summary>
internal partial class AttachDialogViewModel : ObservableObject, IDialogAware
{
    /// <summary>
    /// Setting this also raises change notification for CanCopy and runs OnSelectedTargetChanged,
    /// which keeps OkEnabled in step.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanCopy))]
    private IAttachTargetData? _selectedTarget;

    [ObservableProperty]
    private bool _okEnabled;

    [ObservableProperty]
    private bool _showCancelAllButton;

    /// <summary>
    /// Starts empty and is replaced in OnDialogOpened; NotNull tells the analyzer the getter never
    /// yields null.
    /// </summary>
    [ObservableProperty]
    [NotNull]
    private string? _message = string.Empty;

    /// <inheritdoc/>
    [NotNull]
    public string? Title
    {
        get
        {
            // Fixed text from resources, not from the dialog parameters.
            return Resources.Title;
        }
    }

    /// <summary>
    /// 設定対象ターゲット一覧を取得します。
    /// </summary>
    public ObservableCollection<IAttachTargetData> Targets { get; } = [];

    /// <inheritdoc/>
    public event Action<IDialogResult>? RequestClose
        = (x) => { return; };

    /// <summary>
    /// コピー可能かどうかを取得します。
    /// </summary>
    public bool CanCopy
    {
        get
        {
            return SelectedTarget != null;
        }
    }

    /// <inheritdoc/>
    public bool CanCloseDialog()
    {
        return true;
    }

    /// <inheritdoc/>
    public void OnDialogClosed()
    {
    }

    /// <inheritdoc/>
    public void OnDialogOpened(IDialogParameters parameters)
    {
        // Expects the opener to store an AttachDialogParameter under
        // AttachDialogParameter.PARAMETER_NAME.
        var param = parameters.GetValue<AttachDialogParameter>(AttachDialogParameter.PARAMETER_NAME);

        // Sorted by EndPoint with the default string comparer, so endpoints "b:2" and "a:9" are
        // listed as "a:9" then "b:2"; the order of the input array is not kept.
        Targets.AddRange(param.AttachTargets.OrderBy((target) => target.EndPoint));
        ShowCancelAllButton = param.ShowCancelAllButton;

        // ProviderName fills the format placeholder of the localized message.
        Message = string.Format(Resources.Message_MultiAttach, param.ProviderName);
    }

    /// <summary>
    /// <see cref="OkCommand"/> を実行したときに呼ばれます。
    /// </summary>
    [RelayCommand]
    private void Ok()
    {
        // Wraps the selected target for the caller; OK relies on a selection being present, which
        // OkEnabled tracks.
        var param = new AttachDialogResultData(SelectedTarget!);
        DialogParameters attachParameters = new()
        {
            { AttachDialogResultData.PARAMETER_NAME, param },
        };
        var result = new DialogResult(ButtonResult.OK, attachParameters);
        // RequestClose starts with a no-op handler, so raising it never hits a null event even if
        // no dialog service has subscribed.
        RequestClose(result);
    }

    /// <summary>
    /// <see cref="CancelCommand"/> を実行したときに呼ばれます。
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        RequestClose(new DialogResult(ButtonResult.Cancel));
    }

    /// <summary>
    /// <see cref="CancelAllCommand"/> を実行したときに呼ばれます。
    /// </summary>
    [RelayCommand]
    private void CancelAll()
    {
        // Cancel-all is reported as ButtonResult.Abort, which lets the caller tell it apart from a
        // single Cancel.
        RequestClose(new DialogResult(ButtonResult.Abort));
    }

    /// <summary>
    /// <see cref="SelectedTarget"/> プロパティが変更されたときに呼ばれるハンドラです。
    /// </summary>
    /// <param name="value">新しい値。</param>
    partial void OnSelectedTargetChanged(IAttachTargetData? value)
    {
        // OK becomes available exactly when a target is selected; clearing the selection disables
        // it again.
        OkEnabled = value != null;
    }
}
