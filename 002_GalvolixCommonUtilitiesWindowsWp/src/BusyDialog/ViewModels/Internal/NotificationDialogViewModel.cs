/*
 * Base view model for Prism dialogs: it holds a title and message with change notification and
 * turns close requests into the RequestClose event the dialog service listens to. The CloseDialog
 * overloads build a DialogResult from a ButtonResult, optional parameters, or a "true"/"false"
 * command string, and each one goes through RaiseRequestClose. CanCloseDialog always allows
 * closing, and OnDialogOpened reads the message from the "message" parameter.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.ViewModels.Internal;

/// <summary>
/// ダイアログのViewModelを表すクラス
/// </summary>
public class NotificationDialogViewModel : BindableBase, IDialogAware
{
    private string _message = "Dialog";
    private string _title = "Notification";
    private DelegateCommand<string>? _closeDialogCommand;
    /// <summary>
    /// The command is created on first access and reused afterwards.
    /// </summary>
    public DelegateCommand<string> CloseDialogCommand =>
        _closeDialogCommand ?? (_closeDialogCommand = new DelegateCommand<string>(CloseDialog));

    public virtual string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public virtual string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    /// <summary>
    /// ダイアログをクローズする際に操作を通知
    /// </summary>
    public event Action<IDialogResult>? RequestClose;

    /// <summary>
    /// ダイアログをクローズ
    /// </summary>
    /// <param name="result"></param>
    /// <param name="dialogParameters"></param>
    protected virtual void CloseDialog(ButtonResult result, IDialogParameters dialogParameters)
    {
        RaiseRequestClose(new DialogResult(result, dialogParameters));
    }

    /// <summary>
    /// ダイアログをクローズ
    /// </summary>
    /// <param name="result"></param>
    protected virtual void CloseDialog(ButtonResult result)
    {
        RaiseRequestClose(new DialogResult(result));
    }

    /// <summary>
    /// コマンドからDialogResult.Okを返却
    /// </summary>
    /// <param name="parameter"></param>
    protected virtual void CloseDialog(string parameter)
    {
        // デフォルトは None
        ButtonResult result = ButtonResult.None;

        // true の場合は Ok
        if (parameter?.ToLower() == "true")
        {
            // ToLower makes the match case-insensitive, so "True" also gives OK; null or any other
            // string leaves the result at None.
            result = ButtonResult.OK;
        }
        // false の場合は Cancel
        else if (parameter?.ToLower() == "false")
        {
            result = ButtonResult.Cancel;
        }

        RaiseRequestClose(new DialogResult(result));
    }

    /// <summary>
    /// ダイアログをビュークローズ
    /// </summary>
    /// <param name="dialogResult"></param>
    public virtual void RaiseRequestClose(IDialogResult dialogResult)
    {
        // If no handler is attached, the close request is silently dropped.
        RequestClose?.Invoke(dialogResult);
    }

    /// <summary>
    /// ダイアログをクローズできるか
    /// </summary>
    public virtual bool CanCloseDialog()
    {
        return true;
    }

    /// <summary>
    /// オブジェクトが破棄される際に呼ばれます。
    /// </summary>
    public virtual void OnDialogClosed()
    {
    }

    /// <summary>
    /// ダイアログを開いたとき
    /// </summary>
    /// <param name="parameters"></param>
    public virtual void OnDialogOpened(IDialogParameters parameters)
    {
        // Overrides that skip the base call, as BusyWindowViewModel's does, never read the
        // "message" entry.
        this.Message = parameters.GetValue<string>("message");
    }
}
